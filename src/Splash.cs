/*
 * Resets SwitchScene.scene to 0, then loads the Tutorial scene until the tutorial preference is
 * nonzero, otherwise the Menu.
 */
using UnityEngine;

public class Splash : MonoBehaviour {
	void Start(){
		SwitchScene.scene = 0;
		if(PlayerPrefs.GetInt("tutorial")==0){
			Application.LoadLevel("Tutorial");
		}else{
			Application.LoadLevel("Menu");
		}
	}
}
