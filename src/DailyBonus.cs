/*
 * Grants a daily reward on enable, at most once per 24 hours. It cycles through a three-step
 * reward table and whitens the images of the matching entry in objects.
 */
using UnityEngine;
using System;
using System.Globalization;

public class DailyBonus : MonoBehaviour {

    public GameObject show;
    public GameObject[] objects;

    private void OnEnable()
    {

        int days = 0;
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("dailytime")))
        {
            DateTime lasttime = DateTime.Parse(PlayerPrefs.GetString("dailytime"), CultureInfo.InvariantCulture);
            DateTime nexttime = DateTime.Now;
            if ((nexttime - lasttime).TotalDays >= 1)
                days = PlayerPrefs.GetInt("dailydays");
            else
                return;
			
        }
		
        
		// The stored day count runs 0, 1, 2, 1, 2, and so on. The first claim uses day 0 and
		// stores 1, and day 2 stores 3, which is reset to 1, so day 0 occurs only once.
		if (days > 2)
			days = 1;
        PlayerPrefs.SetString("dailytime", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        show.SetActive(true);
        PlayerPrefs.SetInt("dailydays", days + 1);
		if (PlayerPrefs.GetInt ("dailydays") == 3)
			PlayerPrefs.SetInt ("dailydays", 1);
        
        foreach(var im in objects[days].GetComponentsInChildren<UnityEngine.UI.Image>())
            im.color = Color.white;
		switch (days)
		{
			case (0): Player.SetWeapon(2, 1); Player.SetWeapon(3, 1);break;
			case (1): Player.gold += 50; Player.SetWeapon(2, 1);break;
			case (2): Player.gold += 50; Player.SetWeapon(3, 1);break;
		}
    }

}
