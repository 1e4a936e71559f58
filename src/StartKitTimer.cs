/*
 * Runs a three-hour (10800 second) countdown that is saved in PlayerPrefs, shows the time left in
 * txt, and hides button and stops once it finishes.
 */
using UnityEngine;
using UnityEngine.UI;
public class StartKitTimer : MonoBehaviour {
	public GameObject button;
	public Text txt;
	public static float timer;
	void Start () {
		// A saved value at or past 10800 seconds is kept as it is.
		if(PlayerPrefs.GetFloat("timer")>=3600*3){
			timer=PlayerPrefs.GetFloat("timer");
			return;
		}
		// With noads set, the timer starts already finished, so the first Update hides the button.
		if(PlayerPrefs.GetInt("noads")==1){
			PlayerPrefs.SetFloat("timer",3600*3);
		}
		timer=PlayerPrefs.GetFloat("timer");
	}
	void Save(){
		Debug.Log(timer);
		PlayerPrefs.SetFloat("timer",timer);
	}
	void Update () {
		if(timer<3600*3){
			timer+=Time.deltaTime;

			float tim = 3600*3-timer;
			if(txt!=null){
				string s;
				// Above one hour it shows hours:minutes, otherwise minutes:seconds, each padded to
				// two digits; for example, 3725 seconds left gives 01:02.
				if(tim>3600){
					string h = ((int)(tim/3600)).ToString();
					string m = ((int)((tim-((int)(tim/3600))*3600)/60)).ToString();
					if(h.Length==1){
						h="0"+h;
					}
					if(m.Length==1){
						m="0"+m;
					}
					s=h +":"+ m;
				}else{
					string m = ((int)(tim/60)).ToString();
					string ss = ((int)(tim-((int)(tim/60))*60)).ToString();
					if(m.Length==1){
						m="0"+m;
					}
					if(ss.Length==1){
						ss="0"+ss;
					}
					s=m +":"+ ss;
				}
				txt.text = s;
			}
		}else{
			if(button!=null){
				button.SetActive(false);
			}
			Save();
			// Disabling the component also fires OnDisable, which saves a second time.
			enabled=false;
		}
	}
	void OnDisable(){
		Save();
	}
}
