/*
 * Activates one terrain from terrains. With a GameManager on this object a random one is chosen at
 * Start; online, the Ready caller picks one and broadcasts it through SetMap.
 */
using UnityEngine;
using System.Collections;

public class SetTerrain : MonoBehaviour
{

    public GameObject[] terrains;

    // Use this for initialization
    void Start()
    {
        if (GetComponent<GameManager>())
        {
            terrains[Random.Range(0, terrains.Length)].SetActive(true);
        }
    }

    public void Ready()
    {

        StartCoroutine(SendRPC());

    }

    IEnumerator SendRPC()
    {
        // Polls once a frame until a room exists, since the RPC is sent to the room.
        while (PhotonNetwork.room == null)
        {
            yield return null;
        }

        int index = Random.Range(0, terrains.Length);
        // AllBuffered keeps the call for players who join later, so they activate the same
        // terrain.
        GetComponent<PhotonView>().RPC("SetMap", PhotonTargets.AllBuffered, index);

    }

    [PunRPC]
    void SetMap(int i)
    {
        // Only an index below terrains.Length is applied.
        if (i < terrains.Length)
            terrains[i].SetActive(true);
    }
}
