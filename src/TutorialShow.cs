/*
 * Steps through three tutorial panels and toggles Tank.paused; Start registers the static instance
 * and waits one frame before pausing.
 */
using UnityEngine;
using System.Collections;

public class TutorialShow : MonoBehaviour {


	public static TutorialShow instance;
	public int index;
	public GameObject[] tutorials;
	public GameObject[] blockers;

	// Use this for initialization
	IEnumerator Start () {
		
		instance=this;
		yield return 1;
		Tank.paused=true;

	}


	public void Close(){
		Tank.paused=false;
		foreach(var t in tutorials){
		
			t.SetActive(false);
		
		}

		// After the panel at index 2 closes, index becomes 3 and the game pauses again instead of
		// showing another panel.
		index++;

		if(index<=2)
		Show(index);
		else
		Tank.paused=true;


	}

	public void Show(int ind){

		index=ind;

		tutorials[index].SetActive(true);

		if(ind==2){

		
			// Reaching the third panel sets the "tutorial" PlayerPrefs key to 1.
			PlayerPrefs.SetInt("tutorial",1);

		}


	
	}






}
