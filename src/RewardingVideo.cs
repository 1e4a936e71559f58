/*
 * Plays a rewarded Unity Ads video when the zone is ready, or else falls back to an ADCVideo
 * component on the same object. HandleShowResult sets the prize and shows rewarding only for a
 * finished ad, shows noVideo on failure, and does nothing for a skip.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class RewardingVideo : MonoBehaviour {


    public GameObject rewarding;
    public GameObject noVideo;

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideoZone"))
        {
            var option = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideoZone", option);

        }else
        {
            // No result callback is attached on this path, so HandleShowResult does not run for
            // it.
            GetComponent<ADCVideo>().PlayAVideo();        
        }
    }


    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // The prize is set before the panel is activated so the panel sees 15 when it
                // enables.
                DrawPrize.prize = 15;
                rewarding.SetActive(true);
                break;
            case ShowResult.Skipped:


                Debug.Log("The ad was skipped before reaching the end.");

                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                noVideo.SetActive(true);
                break;
        }
    }
}
