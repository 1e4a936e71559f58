/*
 * Runs a two-player Photon tank match. On joining it spawns the local tank, then alternates turns
 * and counts down both the turn timer and each tank's total time. The match ends with victory or
 * lose screens, a gold payout and a disconnect. The master client decides each turn in ChangeTurn
 * and sends SetTurn to every client by RPC. State is shared through statics on Tank (tanks,
 * tankOnTurn, paused) and on this class (instance, index, ended, turnTime). An interstitial ad
 * loads at start and is sometimes shown on Click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class MultiplayerGameManager : Photon.MonoBehaviour 
{
	public string playerPrefabName = "TankM";
	public GameObject timeisup;
	public bool noads;
	
	public ProfileAvatar a1;
	public ProfileAvatar a2;
	public static MultiplayerGameManager instance;
	public GameObject show;
	public GameObject hide;
	public bool started=false;
	public int getMouney;
	
	private string msgp;
	public static int index=0;
	[HideInInspector]
	public float timer=0;
	
	public GameObject [] canvases;
	public static bool ended=false;
	int playIndex=0;
	private InterstitialAd interstitial;
	
	[HideInInspector]
	public static float turnTime=1f;

	void Start()
	{
		noads=PlayerPrefs.GetInt("noads")==1;
		RequestInterstitial();

		Tank.paused=true;
		ended=false;
		SwitchScene.scene=2;

		instance=this;
		// Two null slots let indexes 0 and 1 be read and assigned before either tank exists, and
		// Update treats a null slot after the start as a player who left.
		Tank.tanks=new List<Tank>();
		Tank.tanks.Add(null);
		Tank.tanks.Add(null);
		turnTime=1f;

		SoundManager.SetAllUp();
	}

	void OnJoinedRoom()
	{
		playIndex=PhotonNetwork.room.playerCount;
		// The selected tank and the master flag travel as instantiation data to the spawned tank.
		object [] a={Tank.selected1, PhotonNetwork.isMasterClient};
		// The master spawns at a2's point and the joining client at a1's.
		if(PhotonNetwork.isMasterClient)
		{
			PhotonNetwork.Instantiate(playerPrefabName, a2.pos.position, a2.pos.rotation, 0,a);
		}
		else
		{
			PhotonNetwork.Instantiate(playerPrefabName, a1.pos.position, a1.pos.rotation, 0,a);
		}
	}

	public static void ChangeTurn()
	{
		Tank.paused=true;
		// The first turn change starts the match: the map cost is taken from gold and kept in
		// getMouney, and the master hides the room from the lobby.
		if(!instance.started)
		{
			instance.started=true;
			instance.getMouney=SelectMap.Cost();
			Player.gold-=SelectMap.Cost();
			if(PhotonNetwork.isMasterClient &&PhotonNetwork.room.visible==true)
			{
				PhotonNetwork.room.visible=false;
			}
		}
		if(Tank.tanks[0].hp>0 && Tank.tanks[1].hp>0 && PhotonNetwork.isMasterClient)
		{
			// With no tank on turn, index is set to 1 and then flipped to 0, so tank 0 moves first
			// and later calls toggle between 0 and 1.
			if(Tank.tankOnTurn==null)
				index=1;
			if(index==0)
				index++;
			else
				index--;
			instance.GetComponent<PhotonView>().RPC("SetTurn", PhotonTargets.All, index);
		}
		Debug.Log("Changed");
	}
	
	[PunRPC]
	void SetTurn(int ind)
	{
		index=ind;
		if(Weapons.instance!=null  && Weapons.instance.showed)
		{
			Weapons.instance.Hide();
		}
		if(	Tank.tankOnTurn!=null)
		{
			if(Tank.tankOnTurn.isDraged)
			{
				Tank.tankOnTurn.isDraged=false;
			}
			Tank.tankOnTurn.Reset();
			Control.Reset();
		}
		Tank.tankOnTurn=Tank.tanks[index];
		// The incoming tank regains a tenth of maxfuel, capped at maxfuel, so with maxfuel 100 a
		// fuel of 95 becomes 105 and then 100.
		Tank.tankOnTurn.fuel+=Tank.tankOnTurn.maxfuel/10;
		if(Tank.tankOnTurn.fuel>Tank.tankOnTurn.maxfuel)
			Tank.tankOnTurn.fuel=Tank.tankOnTurn.maxfuel;
		turnTime=Tank.tankOnTurn.turnTime;
		Tank.paused=false;
		if(Localization.defaultlanguage=="rs")
			instance.Message("Играч "+(index+1).ToString()+" на потезу.");
		else
			instance.Message("Player "+(index+1).ToString()+" turn.");
		instance.timer=0;
		// After 0.2 s, Fix clears paused once more.
		Invoke("Fix",0.2f);
	}
	void Fix()
	{
		Tank.paused=false;
	}
	
	public void Message(string msg, bool removeText)
	{
		msgp=msg;
		// While a text tween runs, the text is kept in msgp and a retry is scheduled 0.5 s later
		// unless one is pending, so a newer message replaces an older one that has not been shown
		// yet.
		if(	LeanTween.isTweening(GetComponentInChildren<TextMesh>().gameObject))
		{
			if(!IsInvoking("Message"))
			{
				Invoke("Message",0.5f);
			}
			
		}
		else
		{
			foreach(TextMesh t in GetComponentsInChildren<TextMesh>())
			{
				t.text=msg;
				Color c;
				c=t.color;
				// Each text slides down 2 units in 0.3 s, and with removeText it fades out and
				// slides back after 1 s.
				LeanTween.color( t.gameObject, c, 0.3f); 
				LeanTween.moveLocalY( t.gameObject, t.transform.localPosition.y-2, 0.3f);
				if(removeText)
				{
					c=new Color(c.r,c.g,c.b,0);
					LeanTween.color( t.gameObject, c, 0.2f).setDelay(1); 
					LeanTween.moveLocalY( t.gameObject, t.transform.localPosition.y, 0.2f).setDelay(1);
				}
			}
		}
	}
	public void Message(string msg)
	{
		msgp=msg;
		if(	LeanTween.isTweening(GetComponentInChildren<TextMesh>().gameObject))
		{
			if(!IsInvoking("Message"))
			{
				Invoke("Message",0.5f);
			}
			
		}
		else
		{
			foreach(TextMesh t in GetComponentsInChildren<TextMesh>())
			{
				t.text=msg;
				Color c;
				c=t.color;
				LeanTween.color( t.gameObject, c, 0.3f); 
				LeanTween.moveLocalY( t.gameObject, t.transform.localPosition.y-2, 0.3f);
				
				c=new Color(c.r,c.g,c.b,0);
				LeanTween.color( t.gameObject, c, 0.2f).setDelay(1); 
				LeanTween.moveLocalY( t.gameObject, t.transform.localPosition.y, 0.2f).setDelay(1);
			}
		}
	}
	public void Message()
	{
		if(	LeanTween.isTweening(GetComponentInChildren<TextMesh>().gameObject))
		{
			if(!IsInvoking("Message"))
			{
				Invoke("Message",0.5f);
			}
			
		}
		else
		{
			foreach(TextMesh t in GetComponentsInChildren<TextMesh>())
			{
				// Shows msgp, the latest text stored by the other overloads.
				t.text=msgp;
				Color c;
				c=t.color;
				LeanTween.color( t.gameObject, c, 0.3f); 
				LeanTween.moveLocalY( t.gameObject, t.transform.localPosition.y-2, 0.3f);
				
				c=new Color(c.r,c.g,c.b,0);
				LeanTween.color( t.gameObject, c, 0.2f).setDelay(1); 
				LeanTween.moveLocalY( t.gameObject, t.transform.localPosition.y, 0.2f).setDelay(1);
			}
		}
	}

	void Update()
	{
		// Keeps the match updating while the app is out of focus.
		if(!Application.runInBackground)
			Application.runInBackground=true;
		if(started)
		{
			// After the start, a missing tank means the opponent left, so unless the lose screen
			// is showing this client wins and is paid double the stake once, guarded by ended.
			if(Tank.tanks.Count==2 &&(Tank.tanks[0]==null || Tank.tanks[1]==null) || Tank.tanks.Count<2)
			{
				if(!instance.canvases[1].activeSelf)
				{
					if(!ended)
					{
						Player.gold+=instance.getMouney*2;
						SwitchScene.haswon=true;
					}
					ended=true;
					ShowVictoryScreen();
					StartCoroutine("Left");
					enabled=false;
					Tank.paused=true;
				}
			}
		}
		if(Tank.paused)
		return ;
		if(Tank.tanks==null || Tank.tanks.Count<2 || Tank.tanks[0]==null ||Tank.tanks[1]==null)
		{
			return ;
		}
		if(Tank.tankOnTurn!=null)
		{
			// Only the tank on turn spends total time, and when it reaches zero the tank takes
			// hp+1 damage, enough to end it.
			Tank.tankOnTurn.totalTime-=Time.deltaTime;
			if(Tank.tankOnTurn.totalTime<0)
			{
				Tank.tankOnTurn.totalTime=0;
				Tank.tankOnTurn.Hit(Tank.tankOnTurn.hp+1);
				Tank.paused=true;
			}
		}
		timer+=Time.deltaTime;
		// Every client calls ChangeTurn when its timer passes turnTime, which pauses locally, and
		// only the master's SetTurn RPC resets the timer and resumes.
		if(timer>turnTime)
		{
			ChangeTurn();
		}
	}
    public void Click()
	{
		
		// Range(0,100) yields 0 to 99, so values 0 to 29 give a 30% chance, and only when the ad
		// is loaded and noads is off.
		if(instance.interstitial.IsLoaded() && UnityEngine.Random.Range(0,100)<30 && !instance.noads)
		{
			instance.interstitial.Show();
		}
	}
	/// <summary>
	/// Marks time-up if the local tank ran out of time and stops both timer sounds. A living local
	/// tank is paid double the stake, shows its screens after 1 s and tells the other client it
	/// lost via Death. In every case it leaves after 6 s.
	/// </summary>
	public static void End(int i)
	{
		foreach(Tank t in Tank.tanks)
		{
			if(t.GetComponent<PhotonView>().isMine && t.totalTime<=0)
			{
				instance.timeisup.SetActive(true);
			}
		}

		instance.a1.timerImage.GetComponent<AudioSource>().Stop();
		instance.a2.timerImage.GetComponent<AudioSource>().Stop();
		
		foreach(Tank t in Tank.tanks)
		{
			if(t.GetComponent<PhotonView>().isMine && t.hp>0)
			{
			
				if(!ended)
				{
					ended=true;
				}
				SwitchScene.haswon=true;	
				Player.gold+=instance.getMouney*2;
				instance.enabled=false;
				instance.Invoke("ShowScreens",1);
				PhotonNetwork.RPC(instance.photonView, "Death", PhotonTargets.Others,false,null);
			}
		}
		instance.Invoke("Restart",6);
	}
	
	[PunRPC]
	void Death()
	{
		// The loser shows its lose screen after 1 s and leaves after 6 s, in step with End.
		instance.Invoke("ShowLoseScreen",1);
		instance.Invoke("Restart",6);
		instance.enabled=false;
	}
	void ShowScreens()
	{
		foreach(Tank t in Tank.tanks)
		{
			if(t.GetComponent<PhotonView>().isMine)
			{
				if(t.hp>0)
				{
					VoiceManager.PlaySound(5, t.tankIndex);
					instance.canvases[0].SetActive(true);
				}
				else
				{
					instance.canvases[1].SetActive(true);
				}
			}
		}
	}
	void ShowVictoryScreen()
	{
		
		instance.canvases[0].SetActive(true);
	}
	void ShowLoseScreen()
	{
		instance.canvases[1].SetActive(true);
	}
	void Restart()
	{
		StartCoroutine("Left");
	}
	
	/// <summary>
	/// Gives the fraction of the turn left: timer 3 of turnTime 10 gives 0.7, and the value is
	/// negative once timer passes turnTime.
	/// </summary>
	public float GetPercentTimer()
	{
		return 1-(timer/turnTime);
	}

	/// <summary>
	/// Pauses, silences the timers, waits 4 s, disconnects, then yields each frame until Photon
	/// reports no room or no connection.
	/// </summary>
	IEnumerator Left()
	{	
		Tank.paused=true;
		instance.a1.timerImage.GetComponent<AudioSource>().Stop();
		instance.a2.timerImage.GetComponent<AudioSource>().Stop();
		instance.enabled=false;
		yield return new WaitForSeconds(4);
		PhotonNetwork.Disconnect();
		
		
		while(PhotonNetwork.room != null &&PhotonNetwork.connected)
		{
			yield return 0;
		}
	}

	void OnDisconnectedFromPhoton()
	{
		Debug.LogWarning("OnDisconnectedFromPhoton");
	}
	
	void RequestInterstitial()
	{
		string id = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
		
		interstitial = new GoogleMobileAds.Api.InterstitialAd(id);
		
		AdRequest request = new AdRequest.Builder().Build();
		
		interstitial.LoadAd(request);
	}
	
}
