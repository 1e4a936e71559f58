/*
 * Shows the Facebook and Google login buttons and hides the avatar when neither stored login flag
 * is set, and does the reverse otherwise, each time the object is enabled or Check is called.
 */
using UnityEngine;

public class LoginAsGuest : MonoBehaviour {
	
	public static LoginAsGuest instance;
	public GameObject fbLoginBtn;
	public GameObject googleLoginBtn;
	public GameObject avatar;
	
	// Use this for initialization
	void Awake () 
	{
		instance =GetComponent<LoginAsGuest>();
	}
	
	void OnEnable()
	{
		Check();
	}

	public void Check () 
	{
		Hide();
		// An unset PlayerPrefs int reads as 0, so a fresh install counts as logged out.
		if(PlayerPrefs.GetInt("LogedinGoogle")==0 &&PlayerPrefs.GetInt("LogedinFacebook")==0)
			Show();
	}

	void Hide()
	{
		fbLoginBtn.SetActive(false);
		googleLoginBtn.SetActive(false);
		//Avatar
		avatar.SetActive(true);
	}
	void Show()
	{
		fbLoginBtn.SetActive(true);
		googleLoginBtn.SetActive(true);
		//Avatar
		avatar.SetActive(false);
	}

	
	
}
