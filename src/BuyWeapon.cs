/*
 * Acts as the shop entry for one weapon. Click trades price gold for ammo units via
 * Player.SetWeapon. Update mirrors the current price and owned count into the two texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyWeapon : MonoBehaviour {

    public int price; //weapon price
    public int weaponIndex; //weapon index

    public Text pricetext;
    public Text ownedtext;

    public int ammo = 1;

    private BuyWeapon(int p, int wi, int a)
    {
        price = p;
        weaponIndex = wi;
        ammo = a;
    }
    private BuyWeapon(int p, int wi)
    {
        price = p;
        weaponIndex = wi;
    }

    public void Click()
    {
        if (Player.gold >= price)
        {
            Player.gold -= price;
            // Owned-weapon slots are shifted by one, so weaponIndex 0 maps to slot 1;
            // Control.Check treats slot 0 as the default weapon needing no ammo.
            Player.SetWeapon(weaponIndex + 1, ammo);
        }
    }
    private void Update()
    {
        if (price != Player.weaponPrices[weaponIndex])
        {
            price = Player.weaponPrices[weaponIndex];
            pricetext.text = price.ToString();
        }
        if (ownedtext.text != Player.weaponsOwned[weaponIndex + 1].ToString())
        {
            ownedtext.text = Player.weaponsOwned[weaponIndex + 1].ToString();
        }
    }
}
