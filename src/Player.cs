/*
 * Static player data kept in PlayerPrefs: gold, owned tanks stored as "ownedt" plus index equal to
 * 1, weapon counts under "ownedw" plus index, and price tables. StartGame seeds first-run values
 * once. CheckForMultiplayer passes only when the selected tank is owned, gold covers the map cost
 * and gold is above zero.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public static int[] tankPrices = new int[5]{2000, 4000, 6000, 8000, 10000};
    public static int[] weaponPrices = new int[4]{50, 100, 400, 300};

    public static bool CheckForMultiplayer()
    {
        // The gold > 0 term makes zero gold fail even when the map costs nothing.
        return (PlayerPrefs.GetInt("ownedt" + Tank.selected1) == 1 && gold >= SelectMap.Cost() && gold > 0);
    }

    public static void StartGame()
    {
        // Only the first run gives 200 gold and tank 0.
        if (PlayerPrefs.GetInt("started") == 0)
        {
            PlayerPrefs.SetInt("started", 1);
            PlayerPrefs.SetInt("ownedt0", 1);
            PlayerPrefs.SetInt("gold", 200);
        }
    }

    public static int gold
    {
        get
        {
            // A negative stored value is reset to 0 on read and written back.
            if (PlayerPrefs.GetInt("gold") < 0)
                PlayerPrefs.SetInt("gold", 0);
            return PlayerPrefs.GetInt("gold");
        }
        set
        {
            PlayerPrefs.SetInt("gold", value);
        }
    }

    public static int[] weaponsOwned
    {
        get
        {
            return new int[]{PlayerPrefs.GetInt("ownedw0"), PlayerPrefs.GetInt("ownedw1"), PlayerPrefs.GetInt("ownedw2"), PlayerPrefs.GetInt("ownedw3"), PlayerPrefs.GetInt("ownedw4")};
        }
    }

    public static void SetWeapon(int index, int value)
    {
        // Adds to the stored count, so calling with 3 when 2 are owned stores 5; a negative value
        // subtracts.
        PlayerPrefs.SetInt("ownedw" + index.ToString(), PlayerPrefs.GetInt("ownedw" + index.ToString()) + value);
    }

    public static void BuyTank(int index)
    {
        PlayerPrefs.SetInt("ownedt" + index.ToString(), 1);
    }

    public static bool IsTankOwned(int index)
    {
        return (PlayerPrefs.GetInt("ownedt" + index.ToString()) == 1);
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
