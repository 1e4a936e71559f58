// Stand-in for the ad services (Google interstitials, Unity rewarded videos, AdColony videos): blank ads.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad { add { } remove { } } // a blank ad never fails

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        /// <summary>The ad loads on the next frame.</summary>
        public void LoadAd(AdRequest request) => Engine.NextFrame(() =>
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        });

        public bool IsLoaded() => loaded;
        public void Show() => Debug.Log("Interstitial ad shown (" + adUnitId + ")");
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string zone) => true;

        /// <summary>The video "finishes" on the next frame.</summary>
        public static void Show(string zone, ShowOptions options) =>
            Engine.NextFrame(() => options?.resultCallback?.Invoke(ShowResult.Finished));
    }
}

public class ADCVideo : MonoBehaviour
{
    public void PlayAVideo() => Debug.Log("Video ad played");
}
