/*
 * Signs the player in through Google Play Games, Facebook, or as a guest, and publishes name,
 * avatar and avatar2 as static fields that GetImage and ProfileAvatar read. The Google and
 * Facebook paths record success in PlayerPrefs flags, toggle the linked ShowHideButton and call
 * LoginAsGuest.instance.Check. A sign-in path may load the Tutorial scene when the tutorial
 * preference is 0. Facebook login is asynchronous: AuthCallBack runs later and sends two Graph
 * requests whose callbacks fill name and avatar. Share and InviteFriends set DrawPrize.prize and
 * activate reward objects when the dialog reports success.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class Login : MonoBehaviour
{
    public static bool doneInit;
    public static string name;
    public static Texture2D avatar;
    public static Texture2D avatar2;
    public ShowHideButton showhide;
    public bool btn;
    private bool mWaitingForAuth;
    public Texture2D[] rndAvatars;
    public GameObject rewardObject;
    public GameObject deafultObject;
    bool shared = false;
    public GameObject reward;

    public static Login instance = null;
    void Awake()
    {
        if (instance == null)
        {
            // Only the first Login to wake becomes instance; later ones leave it unchanged.
            instance = GetComponent<Login>();
        }
    }
    // Use this for initialization
    void Start()
    {
        // Limits the share reward to one per component lifetime.
        shared = false;
    }

    public void LoginAsGuestM()
    {
        FB.LogOut();
        
        ((PlayGamesPlatform)Social.Active).SignOut();
        // Random.Range with ints excludes its upper bound, so any index from 0 to Length-1 can be
        // picked.
        avatar = rndAvatars[Random.Range(0, rndAvatars.Length)];

        if (showhide != null)
        {
            showhide.OnClick();
        }
        LoginAsGuest.instance.Check();

        if (PlayerPrefs.GetInt("tutorial") == 0)
        {
            Application.LoadLevel("Tutorial");
        }
    }

    public void LogInToGoogle()
    {
        // Activate makes Play Games the Social.Active platform, which the cast on the next line
        // requires.
        PlayGamesPlatform.Activate();
        ((PlayGamesPlatform)Social.Active).SignOut();

        if (!Social.localUser.authenticated)
        {
            // This callback runs later; the tutorial load and Check below run before it.
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    name = Social.localUser.userName;
                    if (showhide != null)
                    {
                        showhide.OnClick();
                    }
                    PlayerPrefs.SetInt("LogedinGoogle", 1);
                    avatar = Social.localUser.image;
                    LoginAsGuest.instance.Check();
                }
            });
        }
        else
        {
           PlayerPrefs.GetInt("LogedinGoogle", 0);
        }
        if (PlayerPrefs.GetInt("tutorial") == 0)
        {
            Application.LoadLevel("Tutorial");
        }
        LoginAsGuest.instance.Check();
    }

    /// <summary>
    /// Coroutine that downloads an image into avatar2, which ProfileAvatar shows for a remote tank.
    /// </summary>
    public static IEnumerator GetImage2(string id)
    {

         string url = "https://www.googleapis.com/plus/v1/people/" + id + "?fields=image&key={YOUR_API_KEY}";
        
            WWW www = new WWW(url);
            yield return www;

            avatar2 = www.texture;
    }

    public void LoginToFb()
    {
        FB.LogOut();
        // AuthCallBack gets the result later, so the Check and tutorial jump below run before
        // login completes. A true btn suppresses the tutorial jump.
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "email", "user_friends" }, AuthCallBack);
        LoginAsGuest.instance.Check();
        if (PlayerPrefs.GetInt("tutorial") == 0 && !btn)
        {
            Application.LoadLevel("Tutorial");
        }
    }

    private void AuthCallBack(IResult result)
    {
        if (result.Error != null)
        {
            Debug.Log(result.Error);
        }
        else if (FB.IsLoggedIn)
        {
            PlayerPrefs.SetInt("LogedinFacebook", 1);
            if (showhide != null)
            {
                showhide.OnClick();
            }
            // The two requests are independent, so their callbacks may arrive in either order.
            FB.API("/me?fields=first_name", HttpMethod.GET, DisplayUsername);
            FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, DisplayProfilePic);
        }
        else
        {
            PlayerPrefs.SetInt("LogedinFacebook", 0);
            Debug.Log("FB is not logged in");
        }
        LoginAsGuest.instance.Check();
    }

    private void DisplayProfilePic(IGraphResult result)
    {
        if (result.Texture != null)
        {
            avatar = result.Texture;
        }
    }

    private void DisplayUsername(IResult result)
    {
        
        if (result.Error == null)
        {
            name = result.ResultDictionary["first_name"].ToString();
        }
        else
        {
            Debug.Log(result.Error);
        }
    }

    private void OnInitComplete()
    {
        string logMessage = string.Format("OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'", FB.IsLoggedIn, FB.IsInitialized);
        Debug.Log(logMessage);
    }

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game shown: " + isGameShown);
    }

    public void Share()
    {
        SoundManager.Play(0);
        // After one rewarded share, further clicks only play the sound.
        if (shared)
            return;
        if (FB.IsLoggedIn)
        {
            string msg = "I've just won " + SelectMap.Cost() + " coins in Clash Of Tanks!";
            // Range(0, 100) gives 0 to 99, so each message is picked half the time.
            if (Random.Range(0, 100) < 50)
            {
                msg = "I have just won battle in the game Clash of Tanks!";
            }
            FB.ShareLink(new System.Uri("https://game.example/"), "Clash Of Tanks", msg, new System.Uri("http://assets.example/ico1024.png"), ShareCallback);
        }
        else
        {
            LoginToFb();
        }
    }

    private void ShareCallback(IShareResult result)
    {
        // A cancelled or failed share gives no reward.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.PostId))
        {
            Debug.Log(result.PostId);
            // Print post identifier of the shared content
            DrawPrize.prize = 15;
            rewardObject.SetActive(true);
            shared = true;
            deafultObject.SetActive(false);
        }
        else
        {
            Debug.Log("ShareLink success!");
            DrawPrize.prize = 15;
            rewardObject.SetActive(true);
            shared = true;
            deafultObject.SetActive(false);
        // Share succeeded without postID
    }
    }

    public void InviteFriends()
    {
        SoundManager.Play(0);
        if (FB.IsLoggedIn)
        {
            FB.Mobile.AppInvite(new System.Uri("https://fb.me/YOUR_APP_LINK_ID"), new System.Uri("http://assets.example/ico1024.png"), AppInviteCallback);
        }
        else
        {
            LoginToFb();
        }
    }

    private void AppInviteCallback(IResult result)
    {
        // Success is detected by searching the raw JSON text; a completed invite sets the prize to
        // 50.
        if (result.RawResult.Contains("\"didComplete\":true"))
        {
            DrawPrize.prize = 50;
            reward.SetActive(true);
        }
    }
}
