/*
 * Turns press, drag and release into aiming and firing for the tank on turn. Down records the
 * world point where the drag starts, and Update passes it to Tank.Aim each frame while dragging.
 * Up fires and then blocks shots for one second. Check gates every entry point.
 */
using UnityEngine;
using System.Collections;

public class Control : MonoBehaviour 
{
    public bool draging;
    private Vector3 start;
    public static Control instance;

    private void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Uses the instance set in Start; GameManager.ChangeTurn calls it to drop a drag left over
    /// from the previous turn.
    /// </summary>
    public static void Reset()
    {
        instance.draging = false;
    }

    bool canShoot = true;

    public void Down()
    {
        if (!Check()) return;
        if (!Tank.paused)
            VoiceManager.PlaySound(0, Tank.tankOnTurn.tankIndex);
        draging = true;
        start = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if (GameManager.instance != null)
			if (GameManager.instance.tutorial)
				if (TutorialShow.instance.index == 1)
					TutorialShow.instance.Close ();
    }
    public void Up()
    {
        if (!Check()) return;
        draging = false;
        if (canShoot)
        {
            Tank.tankOnTurn.Fire();
            canShoot = false;
            StartCoroutine(IECooldown());
        }
    }

    /// <summary>
    /// Re-enables firing after one second, so any Up calls within that window do not fire.
    /// </summary>
    IEnumerator IECooldown()
    {
        yield return new WaitForSeconds(1f);
        canShoot = true;
    }

    public void Update()
    {
        if (!Check()) return;
        if (draging)
        {
            Tank.tankOnTurn.Aim(start);
        }
    }

    private bool Check()
    {
        if (Tank.tankOnTurn != null)
        {
            // Input is allowed only for a human tank on turn: offline, or own networked tank using
            // the default weapon or any weapon with ammo left.
            return !Tank.tankOnTurn.bot && (!Tank.tankOnTurn.GetComponent<PhotonView>() ||
                (Tank.tankOnTurn.GetComponent<PhotonView>().isMine && (Tank.tankOnTurn.weaponindex == 0 ||
                Player.weaponsOwned [Tank.tankOnTurn.weaponindex] > 0)));
        }
        else
            return false;
    }

}
