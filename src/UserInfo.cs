/*
 * Shows the avatar and name from Login; when neither Social nor Facebook login is active, it hides
 * itself (unless named AvatarMp) and reveals the login box.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class UserInfo : MonoBehaviour {

	public RawImage avatarBox;
	public Text nameBox;
	public GameObject loginBox;
	Texture2D tex;

	// Use this for initialization
	void OnEnable () {


		if(!Social.localUser.authenticated && !FB.IsLoggedIn){

			if(gameObject.name != "AvatarMp")
			gameObject.SetActive(false);

			if(loginBox!=null)
			loginBox.SetActive(true);

			return;
		}

		avatarBox.texture=Login.avatar;

		if(nameBox!=null)
		nameBox.text=Login.name;



	}

	void Update(){

		// Reruns the display logic whenever Login.avatar changes to a different texture reference.
		if(tex!=Login.avatar){
		
			tex=Login.avatar;
			OnEnable();
		}
	}

}
