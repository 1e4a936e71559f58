/*
 * Handles the menu sign-in through Facebook, Google Play Games or guest mode, storing the platform
 * in PlayerPrefs under LoggedPlatform as "Facebook", "Google" or "None". On Start and OnEnable,
 * that stored value brings back the logged-in view. A Facebook login sends two Graph requests, for
 * first name and picture, whose callbacks share callbacksToFinish. Only the later of the two
 * replies loads the Tutorial scene on a first run and triggers showHide. The name and picture end
 * up in the static fields of Login.
 */
using UnityEngine;
using System.Collections.Generic;

using Facebook.Unity;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine.Purchasing;

public class LoginMaster : MonoBehaviour {
	
	public GameObject avatar;
	public GameObject login;
	public Texture2D[] rndAvatars;
	public ShowHideButton showHide;
	
	/// <summary>
	/// Counts the Graph replies still pending; it is set back to 2 before each pair of requests so
	/// the second reply finishes the login.
	/// </summary>
	int callbacksToFinish=2;
	public static bool jumpToMP=false;

	void Start () 
	{
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		// A set jumpToMP skips Facebook setup and opens the multiplayer menu at once, and clearing
		// it first means this happens only once.
		if(jumpToMP)
		{
			jumpToMP=false;
			PlayGamesPlatform.Activate();
			GameObject.Find("MultiplayerBtn").GetComponent<ShowHideButton>().OnClick();
			return ;
		}

		//Facebook
		FB.Init(OnInitComplete, OnHideUnity);

		//Google
		PlayGamesPlatform.Activate();
		// Only a stored Google login is resumed here, while Facebook is resumed in OnInitComplete
		// if its SDK reports a session.
		if(PlayerPrefs.GetString("LoggedPlatform")=="Google")
		{
			LoginGoogle();
		}
	}

	void OnEnable()
	{
		// GetString returns an empty string for a missing key, hence the separate HasKey test
		// beside "None".
		if(PlayerPrefs.GetString("LoggedPlatform")=="None" || !PlayerPrefs.HasKey("LoggedPlatform"))
		{
			return ;
		}
		login.SetActive(false);
		avatar.SetActive(true);
		showHide.OnClick();
	}

	private void OnInitComplete()
	{
		if(FB.IsLoggedIn)
		{
			callbacksToFinish=2;
			login.SetActive(false);
			avatar.SetActive(true);
			FB.API("/me?fields=first_name", HttpMethod.GET, UserNameCallback);
			FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, ProfilePicCallback);
		}
	}
	
	private void OnHideUnity(bool unityIsHidden)
	{
	}
	
	public void LoginFacebook()
	{
		// The login result arrives in FBLoginCallback, which stores the platform and, on success,
		// starts both Graph requests.
		FB.LogInWithReadPermissions(new List<string>(){"public_profile", "email", "user_friends"}, FBLoginCallback);
	}

    void FBLoginCallback(IResult result)
    {
        callbacksToFinish = 2;
        // if logged in
        if (FB.IsLoggedIn)
        {
            PlayerPrefs.SetString("LoggedPlatform", "Facebook");
            // hide loginScreen
            login.SetActive(false);
            avatar.SetActive(true);
            // get name and picture
            FB.API("/me?fields=first_name", HttpMethod.GET, UserNameCallback);
            FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, ProfilePicCallback);

        }
        // FB login error
        else
            PlayerPrefs.SetString("LoggedPlatform", "None");
    }
    void ProfilePicCallback(IGraphResult result)
    {
        Login.avatar = result.Texture;
        // Whichever of the name and picture replies comes second brings the count to zero and
        // continues to the tutorial check.
        callbacksToFinish--;
        if (callbacksToFinish <= 0)
        {
            if (PlayerPrefs.GetInt("tutorial") == 0)
            {
                Application.LoadLevel("Tutorial");
            }
            showHide.OnClick();
        }
    }
    void UserNameCallback(IResult result)
    {
        object firstName;
        // A failed request has no name; the login goes on without it.
        if (string.IsNullOrEmpty(result.Error) && result.ResultDictionary != null && result.ResultDictionary.TryGetValue("first_name", out firstName))
            Login.name = firstName.ToString();
        callbacksToFinish--;
        if (callbacksToFinish <= 0)
        {
            if (PlayerPrefs.GetInt("tutorial") == 0)
            {
                Application.LoadLevel("Tutorial");
            }
            showHide.OnClick();
        }
    }
	public void LoginGoogle()
	{
		// An already authenticated user gets no callback, so nothing below runs in that case.
		if(!Social.localUser.authenticated)
			Social.localUser.Authenticate((bool success) => {
				if (success) 
				{
					PlayerPrefs.SetString("LoggedPlatform","Google");
					login.SetActive(false);
					avatar.SetActive(true);
					Login.name=Social.localUser.userName;
					Login.avatar=Social.localUser.image;
					if(PlayerPrefs.GetInt("tutorial")==0)
					{
						Application.LoadLevel("Tutorial");
					}
					showHide.OnClick();
				}
				else 
				{
					PlayerPrefs.SetString("LoggedPlatform","None");
				}    
			});
	}	
	
	public void LoginGuest()
	{
		// Stores "None" and signs out of both services so that neither Start nor OnEnable restores
		// a login.
		PlayerPrefs.SetString("LoggedPlatform","None");
		((PlayGamesPlatform)Social.Active).SignOut();

		FB.LogOut();

		login.SetActive(true);
		avatar.SetActive(false);
		// The int overload of Random.Range excludes its upper bound, so any index of a non-empty
		// rndAvatars can be picked.
		Login.avatar=rndAvatars[Random.Range(0,rndAvatars.Length)];

		showHide.OnClick();

		if(PlayerPrefs.GetInt("tutorial")==0)
		{
			Application.LoadLevel("Tutorial");
		}
	}

	public void LogOut()
	{

	}
}
