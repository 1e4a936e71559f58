/*
 * Signs out of whichever platforms are active and clears their PlayerPrefs flags. It then resets
 * SwitchScene.scene to 0, reloads the current scene, sets LoggedPlatform to "None" and hides the
 * linked panel.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Logout : MonoBehaviour
{
    public ShowHideButton showhide;

    public void Click()
    {
        if (Social.localUser.authenticated)
        {
            PlayerPrefs.SetInt("LogedinGoogle", 0);
            ((PlayGamesPlatform)Social.Active).SignOut();
            SwitchScene.scene = 0;
            Application.LoadLevel(Application.loadedLevel);
        }

        // Both checks are independent, so one click can sign out of both platforms.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            PlayerPrefs.SetInt("LogedinFacebook", 0);
            SwitchScene.scene = 0;
            Facebook.Unity.FB.LogOut();
            Application.LoadLevel(Application.loadedLevel);
        }

        PlayerPrefs.SetString("LoggedPlatform", "None");
        showhide.Hide();
    }
}
