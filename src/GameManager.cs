/*
 * Runs a two-tank match. Start spawns both tanks at the avatar positions, charges the map cost and
 * hands out the first turn. Update counts down the turn timer and the current tank's total time.
 * Static members work through the single instance, so Start must run before ChangeTurn or End.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using System;

public class GameManager : MonoBehaviour
{
    public GameObject timeisup;
    [HideInInspector]
    public static float turnTime;
    public int switchScene = 1;
    public static int index;
    public static GameManager instance;
    public ProfileAvatar a1;
    public ProfileAvatar a2;
    public bool bot;
    public bool tutorial;
    public GameObject[] canvases;
    public bool noads;

    private Font srFont;

    public int getMoney;
    private string msgp;

    [HideInInspector]
    public float timer;
    public int showWinScreen;
    private GoogleMobileAds.Api.InterstitialAd interstitial;

    // Use this for initialization
    void Start()
    {
        noads = PlayerPrefs.GetInt("noads") == 1;
        RequestInterstitial();
        
        SwitchScene.scene = switchScene;
        instance = this;
        Tank.tankOnTurn = null;
		GameObject gotank = Resources.Load ("Tank", typeof(GameObject)) as GameObject;
        GameObject tank = Instantiate(gotank, a1.pos.position, a1.pos.rotation) as GameObject;
		FindObjectOfType<Weapons> ().SetTank (tank.GetComponent <Tank> ());
        GameObject tank2;
        if (!bot)
        {
            tank2 = Instantiate(gotank, a2.pos.position, a2.pos.rotation) as GameObject;
        }
        else
        {
            tank2 = Instantiate((GameObject)Resources.Load("TankAI", typeof(GameObject)), a2.pos.position, a2.pos.rotation) as GameObject;
        }
        a1.tank = tank.GetComponent<Tank>();
        a2.tank = tank2.GetComponent<Tank>();
		a2.tank.reversed = true;
        Tank.tanks = new System.Collections.Generic.List<Tank>();
        Tank.tanks.Add(tank.GetComponent<Tank>());
        Tank.tanks.Add(tank2.GetComponent<Tank>());
        // In scene mode 2 the map cost is taken at once, except in the tutorial; a bot win pays
        // back twice getMoney, so a cost of 50 nets +50.
        if (switchScene == 2)
        {
            getMoney = SelectMap.Cost();
			if(!tutorial)
            	Player.gold -= getMoney;
        }
        if (tutorial)
            instance.getMoney = 100;
            
		ChangeTurn();
        SoundManager.SetAllUp();

    }

    public static void ChangeTurn()
    {
        // Once either tank reaches zero hp, no further turn is handed out.
        if (Tank.tanks[0].hp > 0 && Tank.tanks[1].hp > 0)
        {
            //hide weapons
            if (Weapons.instance.showed)
                Weapons.instance.Hide();
            // index is flipped below, so the tutorial's 1 gives tank 0 the first turn, and a
            // random pick starts the other tank.
            if (Tank.tankOnTurn == null)
            {
                if (instance.tutorial)
                    index = 1;
                else
                    index = UnityEngine.Random.Range(0, 2);
            }
            else
            {
				// In the tutorial the first turn change ends the match as a win for player 1.
				if (instance.tutorial)
				{
					End (1);
					return;
				}
                if (Tank.tankOnTurn.isDraged)
                {
                    Tank.tankOnTurn.isDraged = false;
                }
                Tank.tankOnTurn.Reset();
                Control.Reset();
            }
            if (index == 0)
                index++;
            else
                index--;
            Tank.tankOnTurn = Tank.tanks[index];
            // Each new turn refuels by a tenth of maxfuel, capped: with maxfuel 100 and 95 left,
            // 105 is clamped to 100.
            Tank.tankOnTurn.fuel += Tank.tankOnTurn.maxfuel / 10f;
            if (Tank.tankOnTurn.fuel > Tank.tankOnTurn.maxfuel)
                Tank.tankOnTurn.fuel = Tank.tankOnTurn.maxfuel;
            turnTime = Tank.tankOnTurn.turnTime;
            Tank.paused = false;
            if (Localization.defaultlanguage == "rs")
                instance.Message("Играч " + (index + 1).ToString() + " на потезу.");
            else
                instance.Message("Player " + (index + 1).ToString() + " turn.");
            instance.timer = 0.0f;
        }
    }

    /// <summary>
    /// While the text is still animating, only the latest msg is kept and a retry runs 0.5 s later.
    /// Otherwise each TextMesh slides down 2 units; with removeText it also fades to alpha 0 and
    /// slides back after one second.
    /// </summary>
    public void Message (string msg, bool removeText)
	{
        msgp = msg;
        if (LeanTween.isTweening(GetComponentInChildren<TextMesh>().gameObject))
        {
            if (!IsInvoking("Message"))
                Invoke("Message", 0.5f);
            return;
        }
		foreach (TextMesh tm in GetComponentsInChildren<TextMesh>())
		{
			tm.text = msg;
			Color color = tm.color;
			LeanTween.color(tm.gameObject, color, 0.3f);
			LeanTween.moveLocalY(tm.gameObject, tm.transform.localPosition.y - 2f, 0.3f);
			if (removeText)
			{
				color = new Color(color.r, color.g, color.b, 0.0f);
				LeanTween.color(tm.gameObject, color, 0.2f).setDelay(1f);
				// localPosition.y is read before the downward tween has moved the text, so this
				// returns it to its starting height.
				LeanTween.moveLocalY(tm.gameObject, tm.transform.localPosition.y, 0.2f).setDelay(1f);
			}
		}
    }

	public void Message (string msg)
	{
        msgp = msg;
        if (LeanTween.isTweening(GetComponentInChildren<TextMesh>().gameObject))
        {
            if (!IsInvoking("Message"))
                Invoke("Message", 0.5f);
            return;
        }
		foreach (TextMesh tm in GetComponentsInChildren<TextMesh>())
		{
			tm.text = msg;
			Color color = tm.color;
			LeanTween.color(tm.gameObject, color, 0.3f);
			LeanTween.moveLocalY(tm.gameObject, tm.transform.localPosition.y - 2f, 0.3f);

			color = new Color(color.r, color.g, color.b, 0.0f);
			// The fade-out is skipped once a tank is dead, so the final message stays visible.
			if (Tank.tanks[0].hp > 0 && Tank.tanks[1].hp > 0)
			{
				LeanTween.color(tm.gameObject, color, 0.2f).setDelay(1f);
				LeanTween.moveLocalY(tm.gameObject, tm.transform.localPosition.y, 0.2f).setDelay(1f);
			}
		}
	}
    /// <summary>
    /// Shows the deferred text in msgp, rescheduling itself every 0.5 s while the previous
    /// animation is still running.
    /// </summary>
    public void Message()
    {
        if (LeanTween.isTweening(GetComponentInChildren<TextMesh>().gameObject))
        {
            if (!IsInvoking("Message"))
                Invoke("Message", 0.5f);
            return;
        }
        foreach (TextMesh tm in GetComponentsInChildren<TextMesh>())
        {
            tm.text = msgp;
            Color color = tm.color;
            LeanTween.color(tm.gameObject, color, 0.3f);
            LeanTween.moveLocalY(tm.gameObject, tm.transform.localPosition.y - 2f, 0.3f);
            color = new Color(color.r, color.g, color.b, 0.0f);
            if (Tank.tanks[0].hp > 0 && Tank.tanks[1].hp > 0)
            {
                LeanTween.color(tm.gameObject, color, 0.2f).setDelay(1f);
                LeanTween.moveLocalY(tm.gameObject, tm.transform.localPosition.y, 0.2f).setDelay(1f);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

        if (!Application.runInBackground)
            Application.runInBackground = true;

        if (tutorial) return;
        if (Tank.paused) return;
        if (Tank.tankOnTurn != null)
        {
            // totalTime is spent across all of a tank's turns; when it runs out, the tank is hit
            // for hp + 1, more than it has left, and play pauses.
            Tank.tankOnTurn.totalTime -= Time.deltaTime;
            if (Tank.tankOnTurn.totalTime < 0)
            {
                Tank.tankOnTurn.totalTime = 0;
                Tank.tankOnTurn.Hit(Tank.tankOnTurn.hp + 1);
                Tank.paused = true;
            }
        }

        // timer is reset in ChangeTurn; once it passes the tank's turnTime, the turn goes to the
        // other tank.
        timer += Time.deltaTime;
        if (timer > turnTime)
        {
            ChangeTurn();
        }
    }

    public void Click()
    {
        // Shows a loaded interstitial on 30% of clicks: Random.Range(0, 100) yields 0 to 99, and
        // 30 of those values are below 30.
        if (instance.interstitial.IsLoaded())
            if (UnityEngine.Random.Range(0, 100) < 30)
                if (!instance.noads)
                    instance.interstitial.Show();
    }

    public static void End(int i)
    {
        // The time's-up panel appears only in bot matches, when the first tank has spent its whole
        // total time.
        if (instance.bot && Tank.tanks[0].totalTime <= 0)
        {
            instance.timeisup.SetActive(true);
        }
        instance.a1.timerImage.GetComponent<AudioSource>().Stop();
        instance.a2.timerImage.GetComponent<AudioSource>().Stop();
        if (instance.bot)
            if (i == 1)
            {
                Player.gold += instance.getMoney * 2;
                VoiceManager.PlaySound(5, 0);
                SwitchScene.haswon = true;
            }
        // End(1) opens canvases[0] and End(2) opens canvases[1], after 0.3 s in the tutorial and 1
        // s otherwise.
        instance.showWinScreen = i - 1;
        if (instance.tutorial)
            instance.Invoke("ShowScreens", 0.3f);
        else
            instance.Invoke("ShowScreens", 1f);
        instance.Invoke("Restart", 6f);
    }

    private void ShowScreens()
    {
        if (!instance.bot)
            VoiceManager.PlaySound(5, showWinScreen);
        instance.canvases[showWinScreen].SetActive(true);
    }
    private void Restart()
    {
    }

    /// <summary>
    /// Gives the fraction of the turn left: timer 5 with turnTime 20 gives 0.75.
    /// </summary>
    public float GetPercentTimer()
    {
        return 1f - (timer / turnTime);
    }
    
    private void RequestInterstitial()   //This code sets up the ad.
    {
        string id = "ca-app-pub-XXXXXXXXXXXXXXXX/NNNNNNNNNN";
        interstitial = new GoogleMobileAds.Api.InterstitialAd(id);

        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

}
