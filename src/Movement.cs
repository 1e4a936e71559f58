/*
 * Hold-to-move button for the tank on turn: Enter starts movement, Exit stops it, and each frame
 * while held it calls SetMove with movement and shows the hov sprite. Check allows use only when a
 * tank is on turn, it is not a bot, and it either has no PhotonView or is locally owned. Otherwise
 * the button dims to half alpha and movement stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class Movement : MonoBehaviour
{
    public bool isMoveing;
    public Sprite def;
    public Sprite hov;
    public float movement = 1;

    void Update()
    {
        if (!Check())
        {
            // Comparing first avoids assigning the colour every frame.
            if (GetComponent<Image>().color != new Color(1f, 1f, 1f, 0.5f))
            {
                GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            }
        }
        else
        {
            if (GetComponent<Image>().color != Color.white)
            {
                GetComponent<Image>().color = Color.white;
            }
        }

        if (!Check())
        {
            isMoveing = false;
            return;
        }

        if (isMoveing)
        {
            // Called every frame while held, using the inspector value (default 1).
            Tank.tankOnTurn.SetMove(movement);
            GetComponent<Image>().sprite = hov;
        }
        else
        {
            GetComponent<Image>().sprite = def;
        }
    }

    public void Enter()
    {

        // In the tutorial, pressing unpauses and closes the first tutorial step, even if Check
        // then fails.
        if (GameManager.instance != null)
            if (GameManager.instance.tutorial)
            {
                Tank.paused = false;
                if (TutorialShow.instance.index == 0)
                    TutorialShow.instance.Close();
            }

        if (!Check())
        {
            return;
        }

        // Plays voice clip 1 for the tank on turn.
        VoiceManager.PlaySound(1, Tank.tankOnTurn.tankIndex);
        isMoveing = true;
    }

    public void Exit()
    {
        if (!Check())
        {
            return;
        }

        isMoveing = false;
    }

    bool Check()
    {
        return Tank.tankOnTurn != null && !Tank.tankOnTurn.bot && (!Tank.tankOnTurn.GetComponent<PhotonView>() || Tank.tankOnTurn.GetComponent<PhotonView>().isMine);
    }
}
