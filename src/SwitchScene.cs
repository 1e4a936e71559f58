/*
 * On start, it reads the static scene value and opens one of two panels, shows gold, sets the
 * Select start directions from the chosen tanks and hides its own object; any other value does
 * nothing.
 */
using UnityEngine;

public class SwitchScene : MonoBehaviour {
	public GameObject rateUsScreen;
	public GameObject gold;
	public static int scene=0;
	public GameObject[] scenes;

	public Select selection1;
	public Select selection11;
	public Select selection12;

	public static bool haswon=false;

	void Start () {
		switch (scene) {
			case 1:
				// Shows the rate screen with a chance of 20 in 600 only after a win; haswon is
				// then cleared.
				if(Random.Range(0,600)<20 && haswon){
					rateUsScreen.SetActive(true);
				}
				selection11.startDir=Tank.selected1+1;
				selection12.startDir=Tank.selected2+1;
				gold.SetActive(true);
				scenes[0].SetActive(true);
				gameObject.SetActive(false);
				haswon=false;
				break;
			case 2:
			if(Random.Range(0,600)<20 && haswon){
					rateUsScreen.SetActive(true);
				}
				selection1.startDir=Tank.selected1;
				gold.SetActive(true);
				scenes[1].SetActive(true);
				gameObject.SetActive(false);
				haswon=false;
				break;
		}
	}
}
