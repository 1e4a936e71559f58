/*
 * Drives one player's HUD panel for the linked tank: a clock string, a turn timer fill, HP and
 * fuel bars moved by LeanTween, and the avatar picture. Start records the bars' full positions.
 * Update formats the time, calls SetBars, and shows Login.avatar for a local tank (unless
 * defaultPhoto is set) or Login.avatar2 for a remote one. The low-time voice plays once per turn,
 * guarded by played, which resets while another tank is on turn.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileAvatar : MonoBehaviour
{
    public Text timebox;
    public Transform pos;
    public bool defaultPhoto;
    public Tank tank;
    public GameObject hpbar;
    public GameObject fuelbar;
    public float hpX;
    public float fuelX;
    public Image timerImage;
    public RawImage profileImage;

    bool played;

    void Start()
    {
        hpX = hpbar.transform.localPosition.x;
        fuelX = fuelbar.transform.localPosition.x;
    }

    void Update()
    {
        if (tank == null)
        {
            return;
        }

        // Example: 75.4 rounds to 75 seconds, giving "01:15"; 65 seconds gives "01:05" through the
        // zero-padded branch.
        int seconds = Mathf.RoundToInt(tank.totalTime);
        int minutes = seconds / 60;
        int secondss = seconds % 60;

        if (secondss >= 10)
        {
            if (timebox.text != "0" + minutes.ToString() + ":" + secondss.ToString())
            {
                timebox.text = "0" + minutes.ToString() + ":" + secondss.ToString();
            }
        }
        else
        {
            if (timebox.text != "0" + minutes.ToString() + ":0" + secondss.ToString())
            {
                timebox.text = "0" + minutes.ToString() + ":0" + secondss.ToString();
            }
        }

        SetBars();

        // A tank without a PhotonView is local, so it gets the player's own avatar.
        if (!tank.GetComponent<PhotonView>() || tank.GetComponent<PhotonView>().isMine)
        {
            if (Login.avatar != null)
            {
                if (!defaultPhoto)
                {
                    profileImage.texture = Login.avatar;
                }
            }
        }
        else
        {
            if (Login.avatar2 != null)
            {
                profileImage.texture = Login.avatar2;
            }
        }
    }

    void SetBars()
    {
        if (tank == Tank.tankOnTurn) //Timer
        {
            if (tank.GetComponent<PhotonView>())
            {
                // Networked tanks take the fraction from the multiplayer manager, offline tanks
                // from GameManager.
                timerImage.fillAmount = MultiplayerGameManager.instance.GetPercentTimer();
            }
            else
            {
                timerImage.fillAmount = GameManager.instance.GetPercentTimer();
            }

            // Below 35% of turn time the timer blinks, and a local human tank hears the warning
            // once.
            if (timerImage.fillAmount < 0.35f)
            {
                timerImage.GetComponent<Animation>().Play();

                if (!tank.GetComponent<PhotonView>() || tank.GetComponent<PhotonView>().isMine)
                {
                    if (tank.bot == false && !Tank.paused)
                    {
                        if (!played)
                        {
                            VoiceManager.PlaySound(4, Tank.tankOnTurn.tankIndex);
                            played = true;
                        }
                    }
                }
            }
        }
        else
        {
            // When it is not this tank's turn, the timer is reset to full and the warning is
            // re-armed.
            played = false;
            timerImage.fillAmount = 1;
            timerImage.GetComponent<Animation>().Stop();
            timerImage.GetComponent<AudioSource>().Stop();
            timerImage.color = new Color(timerImage.color.r, timerImage.color.g, timerImage.color.b, 1);
        }

        // A full tank keeps the bar at hpX; when hp/maxhp evaluates to 0.5 the bar sits 105 units
        // to the right, and when it is empty, 210.
        float xDestination = hpX + 210 * (1 - tank.hp / tank.maxhp);

        float xFuel = fuelX + 210 * (1 - tank.fuel / tank.maxfuel);

        // A new 0.3-second tween starts only when none is running, so changes during a tween wait
        // until it ends.
        if (hpbar.transform.localPosition.x != xDestination && !LeanTween.isTweening(hpbar))
        {
            LeanTween.moveLocalX(hpbar, xDestination, 0.3f);
        }


        if (fuelbar.transform.localPosition.x != xFuel && !LeanTween.isTweening(fuelbar))
        {
            LeanTween.moveLocalX(fuelbar, xFuel, 0.3f);
        }
    }
}
