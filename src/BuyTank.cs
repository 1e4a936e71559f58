/*
 * Acts as the shop entry for one tank. Click spends price gold and buys the tank when the player
 * can afford it. Update keeps the shown price in step with Player.tankPrices and toggles the owned
 * marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyTank : MonoBehaviour {

    public int price; //tank price
    public int tankIndex; //tank index

    public Text pricetext;
    public GameObject owned;


    private BuyTank(int p, int ti)
    {
        price = p;
        tankIndex = ti;
    }

    private void Start()
    {
        owned.SetActive(Player.IsTankOwned(tankIndex));
        // The EventTrigger on this object is disabled while the tank is owned and enabled
        // otherwise; Update repeats this whenever ownership changes.
        GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = !Player.IsTankOwned(tankIndex);
    }

    public void Click()
    {
        Debug.Log(PlayerPrefs.GetInt("ownedt" + tankIndex));
        if (Player.gold >= price)
        {
            Player.gold -= price;
            Player.BuyTank(tankIndex);
        }
    }
    private void Update()
    {
        if (price != Player.tankPrices[tankIndex])
        {
            price = Player.tankPrices[tankIndex];
            pricetext.text = price.ToString();
        }
        if (owned.activeSelf != Player.IsTankOwned(tankIndex))
        {
            owned.SetActive(Player.IsTankOwned(tankIndex));
            GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = !Player.IsTankOwned(tankIndex);
        }
    }
}
