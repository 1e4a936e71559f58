/*
 * Copies the Select index into a static field every frame so Cost can price the chosen map without
 * an instance. On enable it moves the Select to the highest tier the saved gold covers.
 */
using UnityEngine;

public class SelectMap : MonoBehaviour {

    public static int selectedIndex;

    void OnEnable()
    {
            Invoke("CostIndex", 0.1f);
    }

	// Update is called once per frame
	void Update () {
        selectedIndex = GetComponent<Select>().selectedIndex;
	}

    public static int Cost()
    {
        switch (selectedIndex)
        {
            case 0:
                return 25;
            case 1:
                return 100;
            case 2:
                return 500;
            case 3:
                return 1000;
            case 4:
                return 5000;
            case 5:
                return 10000;
            case 6:
                // Index 6 costs all saved gold; any index outside 0 to 6 costs 0.
                return PlayerPrefs.GetInt("gold");
        }

        return 0;
    }

    public void CostIndex()
    {
        int i = 0;

        // The highest threshold met wins: 700 gold gives i = 2, and under 100 leaves tier 0, which
        // costs 25.
        if (PlayerPrefs.GetInt("gold") >= 100) i = 1;
        if (PlayerPrefs.GetInt("gold") >= 500) i = 2;
        if (PlayerPrefs.GetInt("gold") >= 1000) i = 3;
        if (PlayerPrefs.GetInt("gold") >= 5000) i = 4;
        if (PlayerPrefs.GetInt("gold") >= 10000) i = 5;

        GetComponent<Select>().SetTo(i);
    }
}
