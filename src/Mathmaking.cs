/*
 * Connects to Photon, then joins or creates an open room named "Lobby" for up to 200 players in
 * the SQL lobby "mLobby". On joining a room it spawns a networked "player" object at this
 * transform. Update polls each frame, and the joining flag blocks repeat requests until a join
 * failure clears it.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public class Mathmaking : MonoBehaviour
{
    private int i;
    float timer;

    private string roomName = "RandomRoom";
    private int mmrgap = 100;
    private bool joining;


    void Awake()
    {
        // With automatic lobby joining off, the lobby is joined only in OnConnectedToMaster.
        PhotonNetwork.autoJoinLobby = false;

        if (!PhotonNetwork.connected)
            PhotonNetwork.ConnectUsingSettings("v1.0");

        // Uses the saved name, or "Guest" plus a number from 1 to 9998.
        PhotonNetwork.playerName = PlayerPrefs.GetString("playerName", "Guest" + Random.Range(1, 9999));
    }


    void Update()
    {
        if (!PhotonNetwork.connected)
            return;

        if (!PhotonNetwork.connectedAndReady)
            return;

        // Once in any room, or while the join below is pending, polling stops; a failed join
        // sends it again.
        if (PhotonNetwork.room != null || joining)
            return;

        joining = true;
        JoinLobby();
    }

    void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        joining = false;
    }

    void JoinLobby()
    {
        RoomOptions roomOps = new RoomOptions();
        roomOps.isOpen = true;
        roomOps.isVisible = true;
        roomOps.maxPlayers = 200;

        TypedLobby customLobby = new TypedLobby("mLobby", LobbyType.SqlLobby);
        PhotonNetwork.JoinOrCreateRoom("Lobby", roomOps, customLobby);
    }

    void OnConnectedToMaster()
    {
        Debug.Log("connected to master");
        TypedLobby customLobby = new TypedLobby("mLobby", LobbyType.SqlLobby);
        PhotonNetwork.JoinLobby(customLobby);
    }

    void OnJoinedRoom()
    {
        // Spawns the player object in interest group 0.
        PhotonNetwork.Instantiate("player", transform.position, transform.rotation, 0);
    }

    /// <summary>
    /// Creates an invisible two-player room and retries recursively while CreateRoom returns false.
    /// The room is created with a null name, so the random roomName (999 to 999998) is passed only
    /// to CallOther.
    /// </summary>
    void CreateRoom()
    {
        Debug.Log("creating");
        roomName = Random.Range(999, 999999).ToString();
        TypedLobby customLobby = new TypedLobby("mLobby", LobbyType.SqlLobby);
        RoomOptions roomOps = new RoomOptions();
        roomOps.isOpen = true;
        roomOps.isVisible = false;
        roomOps.maxPlayers = 2;
        bool operationResult = PhotonNetwork.CreateRoom(null, roomOps, customLobby);
        if (!operationResult)
        {
            CreateRoom();
        }
        else
        {
            CallOther(roomName);
        }
    }

    void CallOther(string room)
    {
    }
}
