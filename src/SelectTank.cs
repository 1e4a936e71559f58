/*
 * Links a Select carousel to one of two saved tank choices. On enable it sets startDir from the
 * "tank1" or "tank2" pref minus modifer. Every frame it writes the index plus modifer back to
 * Tank.selected1 or selected2, and to the pref when it changes. Enabling and disabling this also
 * toggles the Select.
 */
using UnityEngine;

public class SelectTank : MonoBehaviour {

    public int modifer;
    public int tankIndex = 1;
    void OnEnable () {

        // Any tankIndex other than 1 reads tank2 here, but Update syncs only 1 and 2.
        if (tankIndex == 1)
        {
            GetComponent<Select>().startDir = PlayerPrefs.GetInt("tank1") - modifer;
        }
        else
        {
            GetComponent<Select>().startDir = PlayerPrefs.GetInt("tank2") - modifer;
        }
        // A saved tank below modifer gives a negative start, so it is clamped: pref 1 with modifer
        // 3 gives -2, which becomes 0.
        if (GetComponent<Select>().startDir < 0)
            GetComponent<Select>().startDir = 0;

        // If Select was disabled, enabling it runs its OnEnable, which uses the startDir just set.
        GetComponent<Select>().enabled = true;
    }

    void OnDisable()
    {
        GetComponent<Select>().enabled = false;
    }

    // Update is called once per frame
    void Update ()
    {
        if (tankIndex == 1)
        {
            if (Tank.selected1 != GetComponent<Select>().selectedIndex + modifer)
            {
                Tank.selected1 = GetComponent<Select>().selectedIndex + modifer;
                PlayerPrefs.SetInt("tank1", Tank.selected1);
            }
        }
        if (tankIndex == 2)
        {
            if (Tank.selected2 != GetComponent<Select>().selectedIndex + modifer)
            {
                Tank.selected2 = GetComponent<Select>().selectedIndex + modifer;
                PlayerPrefs.SetInt("tank2", Tank.selected2);
            }
        }
    }
}
