/*
 * On scene start, clears the tank list, disconnects from Photon, forgets the second avatar and
 * marks any multiplayer game as not started.
 */
using UnityEngine;

public class Disconennect : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
		Application.runInBackground = false;
        Tank.tanks = new System.Collections.Generic.List<Tank>();
        Reset();
        if (MultiplayerGameManager.instance == null) return;
        MultiplayerGameManager.instance.started = false;
    }
    private void Reset()
    {
        Application.runInBackground = false;
		PhotonNetwork.Disconnect ();
		Login.avatar2 = null;
    }
}
