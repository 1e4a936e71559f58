/*
 * Offers a gold reward every timeHour hours through a UI Text and its parent Button, keeping the
 * last collection time in PlayerPrefs under "goldTime". Update recomputes readiness and the label
 * every frame. The button is enabled only once the wait has passed and the interstitial request
 * has finished. Collect restarts the wait from now and pays out gold.
 */
using UnityEngine;
using System;
using System.Globalization;
using UnityEngine.UI;

public class AddGoldPreHour : MonoBehaviour
{

    public int gold = 25; //gold prize
    public float timeHour = 0.5f; //time in hours
    public Font rsFont;
    public bool noads;
    private DateTime lasttime;
    private DateTime nexttime;
    private GoogleMobileAds.Api.InterstitialAd interstitial;

	private void Start ()
	{
        GetComponent<Text>().font = rsFont;
        noads = PlayerPrefs.GetInt("noads") == 1;
        RequestInterstitial();
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("goldTime")))
            lasttime = DateTime.Parse(PlayerPrefs.GetString("goldTime"), CultureInfo.InvariantCulture);
        else
        {
            // With no stored time, the last collection is backdated by timeHour so the reward is
            // ready at once; e.g. timeHour 0.5 puts lasttime 30 minutes ago and nexttime at the
            // current moment.
            lasttime = DateTime.Now;
            lasttime = lasttime.AddHours(-timeHour);
            PlayerPrefs.SetString("goldTime", lasttime.ToString(CultureInfo.InvariantCulture));
        }
		nexttime = lasttime.AddHours(timeHour);

        Debug.Log(lasttime);
        Debug.Log(nexttime);
	}
    /// <summary>
    /// Regaining focus reruns all of Start, so a new interstitial is requested and both times are
    /// reloaded.
    /// </summary>
    private void OnApplicationFocus()
    {
        Start();
    }
	
	private void Update ()
	{
        Check();
        if (GetComponent<Text>().text != GetMSG())
            GetComponent<Text>().text = GetMSG();
	}

    /// <summary>
    /// Set by either ad callback, so collecting waits only for the ad request to finish, not for it
    /// to succeed.
    /// </summary>
    private bool requested;
	private void Check()
    {
        if ((nexttime - DateTime.Now).TotalSeconds < 0 && requested)
        {
            GetComponent<Text>().color = Color.green;
            transform.parent.GetComponent<Button>().enabled = true;
        }
        else
        {
            GetComponent<Text>().color = Color.white;
            transform.parent.GetComponent<Button>().enabled = false;
        }
    }

	private string GetMSG()
	{
		string msg = string.Empty;
		if ((nexttime - DateTime.Now).TotalSeconds < 0)
        {
			msg = Localization.ReadXML ("COLLECT") + gold.ToString ();
        }
        else
        {
            msg = "+ ¢" + gold.ToString() + Localization.ReadXML ("DOLARPERHOUR");
            // Shows only the largest whole unit, truncated: with 29 min 40 s left, TotalHours is
            // 0.49 and TotalMinutes 29.67, giving "29m"; under a minute it falls back to seconds.
            if ((int)(nexttime - DateTime.Now).TotalHours > 0)
                msg = msg + (int)(nexttime - DateTime.Now).TotalHours + "h";
			else if ((int)(nexttime - DateTime.Now).TotalMinutes > 0)
                msg = msg + (int)(nexttime - DateTime.Now).TotalMinutes + "m";
			else
                msg = msg + (int)(nexttime - DateTime.Now).TotalSeconds + "s";
        }
		return msg;
	}

    public void Collect()
    {
        if (interstitial.IsLoaded() && !noads)
            interstitial.Show();
        GetComponent<AudioSource>().Play();
            
        lasttime = DateTime.Now;
        // Written with the invariant culture so that Start's Parse reads it back the same way
        // under any device locale.
        PlayerPrefs.SetString("goldTime", lasttime.ToString(CultureInfo.InvariantCulture));
		nexttime = lasttime.AddHours(timeHour);
        Player.gold += gold;
    }

    public void AddGoldForVideo()
    {
        Player.gold += DrawPrize.prize;
    }


    private void RequestInterstitial()   //This code sets up the ad.
    {
        string id = "ca-app-pub-XXXXXXXXXXXXXXXX/NNNNNNNNNN";
        interstitial = new GoogleMobileAds.Api.InterstitialAd(id);

        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        interstitial.LoadAd(request);

        interstitial.OnAdFailedToLoad += Faild;
        interstitial.OnAdLoaded += Loaded;
    }

    private void Faild(object sender, System.EventArgs args)
    {
        requested = true;
    }
    private void Loaded(object sender, System.EventArgs args)
    {
        requested = true;
    }
}
