/*
 * Projectile pushed once by a launch force scaled by power, then turned to face its velocity and
 * pushed by wind every physics step. On a hit it damages the struck tank fully and other tanks in
 * range with linear falloff, spawns a copy of its burst effect and calls Remove. Remove runs once;
 * it hides or destroys the rocket and passes the turn, and in a networked game only the owner
 * destroys it, coordinated through ReadyToDelete.
 */
using UnityEngine;

public class Rocket : Photon.MonoBehaviour
{
    public float damage;
    public float range;
    float power;
    public int index;
    bool ended;
    bool removed;

    public float windInfluance = 1f;
    public float powerMultiper = 1f;
    public float gravityMultiper = 1f;

    public void SentRocket(float power)
    {

        if (Weapons.instance.isMultiplayer == false && GameManager.instance.tutorial && TutorialShow.instance.index == 2)
        {
            TutorialShow.instance.Close();
        }
        // This grandchild is the one cloned as the burst effect on impact, so scaling it here
        // makes every clone match range.
        transform.GetChild(0).GetChild(0).localScale = Vector3.one * range;

        power *= powerMultiper;
        // Worked number: power 2 with powerMultiper 1.5 gives a single force of 200 * 3 = 600
        // along the rocket's right axis.
        GetComponent<Rigidbody2D>().AddForce(transform.right * 200 * power);
        GetComponent<Rigidbody2D>().gravityScale = gravityMultiper;
        SoundManager.Play(1);
    }

    void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        Tank.paused = true;
        object[] objs = photonView.instantiationData;

        // instantiationData must hold a float power at 0 and an int index at 1, or the casts
        // throw.
        float power = (float)objs[0];
        index = (int)objs[1];
        SentRocket(power);
    }


    void FixedUpdate()
    {
        // Keeps the visual child pointing along the flight path.
        transform.GetChild(0).right = GetComponent<Rigidbody2D>().velocity;
        GetComponent<Rigidbody2D>().AddForce(Vector2.right * windInfluance * Wind.value);

        // Falling below y = -7 counts as a miss, but still goes through Remove and so still ends
        // the turn.
        if (transform.position.y < -7)
        {
            Remove();
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Destroy waits for the frame's end, so a removed rocket can still touch more; it bursts
        // and changes the turn only once.
        if (removed) return;
        if (coll.transform.GetComponent<Tank>())
        {
            coll.transform.GetComponent<Tank>().Hit(damage);
            VoiceManager.PlaySound(2, index);
        }
        else
        {
            VoiceManager.PlaySound(3, index);
        }

        if (coll.transform.GetComponent<Rock>())
        {
            Destroy(coll.gameObject);
        }

        foreach (Tank t in Tank.tanks)
        {
            // The directly hit tank is skipped here so it takes only the full damage above, not an
            // extra falloff hit.
            if (Vector3.Distance(t.transform.position, transform.position) < range && t != coll.transform.GetComponent<Tank>())
            {
                // Linear falloff: with range 4 and damage 40, a tank 1 unit away takes 40 * (1 -
                // 1/4) = 30.
                t.Hit(damage * (1f - Vector3.Distance(t.transform.position, transform.position) / range));
            }
        }

        GameObject fxRocket = Instantiate(transform.GetChild(0).GetChild(0).gameObject, transform.position, transform.rotation) as GameObject;
        fxRocket.SetActive(true);

        Remove();
    }

    void Remove()
    {
        // Collision and the fall check can both reach Remove; the flag makes the sound, destroy
        // and turn change happen once.
        if (removed) return;
        removed = true;
        SoundManager.Play(2);
        if (GetComponent<PhotonView>())
        {
            // A non-owner cannot destroy a networked object, so it asks all clients, the owner
            // included, to run ReadyToDelete.
            if (!photonView.isMine)
            {
                photonView.RPC("ReadyToDelete", PhotonTargets.All);
            }
            gameObject.SetActive(false);
            // Whichever comes last on the owner does the destroy: here if ReadyToDelete already
            // arrived, otherwise in ReadyToDelete once it sees the rocket inactive.
            if (ended && photonView.isMine)
            {
                PhotonNetwork.Destroy(this.gameObject);
            }
        }else
        {
            Destroy(this.gameObject);
        }

        // Networked rockets in a connected room with a multiplayer manager pass the turn through
        // it; all others use the local GameManager.
        if (GetComponent<PhotonView>() && PhotonNetwork.connected && MultiplayerGameManager.instance != null)
        {
            MultiplayerGameManager.ChangeTurn();
        }
        else
        {
            GameManager.ChangeTurn();
            
        }
    }

    [PunRPC]
    void ReadyToDelete()
    {
        // Covers the case where Remove already hid the owner's rocket before this RPC arrived.
        if (photonView.isMine && gameObject.activeSelf == false)
        {
            PhotonNetwork.Destroy(this.gameObject);
        }
        ended = true;
    }
}
