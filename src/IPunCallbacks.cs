using ExitGames.Client.Photon;
using System.Collections.Generic;

/// <summary>
/// This interface is used as definition of all callback methods of PUN, except OnPhotonSerializeView. Preferably, implement them individually.
/// </summary>
/// <remarks>
/// It's recommended to implement the individual methods as needed. 
/// This interface is just a definition of all implemented callbacks.
/// It gets used for SendMonoMessage, so all these callbacks get called when found.
/// </remarks>
public interface IPunCallbacks
{
    // Callbacks for state changes:

    /// <summary>
    /// Called when the initial connection got established but before you can use the server. OnJoinedLobby() or OnConnectedToMaster() are called when PUN is ready.
    /// </summary>
    /// <remarks>
    /// This callback is only useful to detect if the server can be reached at all (technically).
    /// Most often, it's enough to implement OnFailedToConnectToPhoton() and OnDisconnectedFromPhoton().
    /// 
    /// This callback is called when the connection got established to the Photon server, which happens BEFORE you can use the server (e.g. lobbies or join rooms).
    /// It will be followed by a call to one of: OnJoinedLobby(), OnConnectedToMaster(), OnFriendsListUpdate() or OnCustomAuthenticationResponse() that tells you when PUN is ready to do "anything".
    /// </remarks>
    void OnConnectedToPhoton();

    /// <summary>
    /// Called after the connection to the master is established and authenticated but only when PhotonNetwork.autoJoinLobby is false.
    /// </summary>
    /// <remarks>
    /// If you set PhotonNetwork.autoJoinLobby to true, OnJoinedLobby() will be called instead of this.
    /// 
    /// You can join rooms and create them even without being in a lobby. The default lobby is used in that case.
    /// 
    /// If PhotonNetwork.autoJoinLobby is false, you may call PhotonNetwork.JoinOrCreateRoom() or PhotonNetwork.JoinRandomRoom() after this callback.
    /// </remarks>
    void OnConnectedToMaster();

    /// <summary>
    /// Called after switching to a new MasterClient when the current one leaves.
    /// </summary>
    /// <remarks>
    /// This is not called when this client enters a room.
    /// </remarks>
    /// <param name="newMasterClient">The new master client.</param>
    void OnMasterClientSwitched(PhotonPlayer newMasterClient);

    /// <summary>
    /// Called when entering a room (by creating or joining it). Called on all clients (including the Master Client).
    /// </summary>
    /// <remarks>
    /// This method is commonly used to instantiate player characters.
    /// If a match has to be started "actively", you can instead call an PunRPC triggered by a user's button-press or a timer.
    ///
    /// When this is called, you can usually already access the existing players in the room via PhotonNetwork.playerList.
    /// Also, all custom properties should be already available as Room.customProperties. Check Room.playerCount to find out if
    /// enough players are in the room to start playing.
    /// </remarks>
    void OnJoinedRoom();

    /// <summary>
    /// Called when a JoinRandom() call failed. The parameter provides ErrorCode and message.
    /// </summary>
    /// <remarks>
    /// Most likely all rooms are full or no rooms are available.
    /// </remarks>
    /// <param name="codeAndMsg">codeAndMsg[0] is short ErrorCode. codeAndMsg[1] is string debug msg.</param>
    void OnPhotonRandomJoinFailed(object[] codeAndMsg);

    /// <summary>
    /// Called when a JoinRoom() call failed. The parameter provides ErrorCode and message.
    /// </summary>
    /// <remarks>
    /// Most likely the room is full or does not exist anymore.
    /// </remarks>
    /// <param name="codeAndMsg">codeAndMsg[0] is short ErrorCode. codeAndMsg[1] is string debug msg.</param>
    void OnPhotonJoinRoomFailed(object[] codeAndMsg);

    /// <summary>
    /// Called when this client created a room and entered it. OnJoinedRoom() will be called as well.
    /// </summary>
    /// <remarks>
    /// This callback is only called on the client which created a room (see PhotonNetwork.CreateRoom).
    /// 
    /// As any client might close (or drop connection) anytime, there is a chance that the
    /// creator of a room does not execute OnCreatedRoom.
    /// 
    /// If you need specific room properties or a "start signal", it is safer to implement
    /// OnMasterClientSwitched() and to make the new MasterClient check the room's state.
    /// </remarks>
    void OnCreatedRoom();

    /// <summary>
    /// Called when the server couldn't create a room (OpCreateRoom failed).
    /// </summary>
    /// <remarks>
    /// Most likely because the room name is already in use (some other client was faster than you).
    /// PUN logs some info if the PhotonNetwork.logLevel is >= PhotonLogLevel.Informational.
    /// </remarks>
    /// <param name="codeAndMsg">codeAndMsg[0] is short ErrorCode. codeAndMsg[1] is string debug msg.</param>
    void OnPhotonCreateRoomFailed(object[] codeAndMsg);

    /// <summary>
    /// Called when the local user/client left a room, so the game's logic can clean up it's internal state.
    /// </summary>
    /// <remarks>
    /// When leaving a room, PUN brings you back to the Master Server immediately. After that, a new room can be created or joined.
    /// </remarks>
    void OnLeftRoom();

    /// <summary>
    /// Called when a remote player entered the room. This PhotonPlayer is already added to the playerlist at this time.
    /// </summary>
    /// <remarks>
    /// If your game starts with a certain number of players, this callback can be useful to check the
    /// Room.playerCount and find out if you can start.
    /// </remarks>
    void OnPhotonPlayerConnected(PhotonPlayer newPlayer);

    /// <summary>
    /// Called when a remote player left the room.
    /// </summary>
    /// <remarks>
    /// If another player leaves the room or if the server detects a lost connection, this callback will be used to notify your game logic.
    /// </remarks>
    /// <param name="otherPlayer">The otherPlayer left the room.</param>
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer);

    /// <summary>
    /// Called after leaving a lobby.
    /// </summary>
    /// <remarks>
    /// When you leave a lobby, CreateRoom and JoinRandomRoom automatically refer to the default lobby.
    /// </remarks>
    void OnLeftLobby();

    /// <summary>
    /// Called on entering a lobby on the Master Server. The actual room-list updates will call OnReceivedRoomListUpdate().
    /// </summary>
    /// <remarks>
    /// Note: When PhotonNetwork.autoJoinLobby is false, OnConnectedToMaster() will be called and the room list won't become available.
    /// 
    /// While in the lobby, the roomlist is automatically updated in fixed intervals (which you can't modify in the public cloud).
    /// The room list gets available when OnReceivedRoomListUpdate() gets called after OnJoinedLobby().
    /// </remarks>
    void OnJoinedLobby();

    /// <summary>
    /// Called for any update of the room-listing while in a lobby on the Master Server.
    /// </summary>
    void OnReceivedRoomListUpdate();

    /// <summary>
    /// Called if a connect call to the Photon server failed before the connection was established, followed by a call to OnDisconnectedFromPhoton().
    /// </summary>
    /// <param name="cause">DisconnectCause for the failure.</param>
    void OnFailedToConnectToPhoton(DisconnectCause cause);

    /// <summary>
    /// Called when something causes the connection to fail (after it was established), followed by a call to OnDisconnectedFromPhoton().
    /// </summary>
    /// <remarks>
    /// If the server could not be reached in the first place, OnFailedToConnectToPhoton is called instead.
    /// 
    /// Example: A timeout can happen if the network is lost on the client side 
    ///     or the server does not respond. The DisconnectCause would be: DisconnectCause.ClientTimeout
    /// </remarks>
    /// <param name="cause">DisconnectCause for the error.</param>
    void OnConnectionFail(DisconnectCause cause);

    /// <summary>
    /// Called after disconnecting from the Photon server. In some cases, other callbacks are called before OnDisconnectedFromPhoton is called.
    /// </summary>
    void OnDisconnectedFromPhoton();

    /// <summary>
    /// Called on all scripts on a GameObject (and children) that have been instantiated using PhotonNetwork.Instantiate.
    /// </summary>
    /// <param name="info">Contains information about the sender of the instantiation.</param>
    void OnPhotonInstantiate(PhotonMessageInfo info);

    /// <summary>
    /// Called when the server refused a connection because the maximum of concurrent users was reached.
    /// </summary>
    void OnPhotonMaxCccuReached();


    /// <summary>
    /// Called when a CustomAuthenticationType is set to any other value than None
    /// and the server returns a parameter object.
    /// </summary>
    /// <param name="data">The string-typed dictionary is the parameter object.</param>
    void OnCustomAuthenticationResponse(Dictionary<string, object> data);

    /// <summary>
    /// Called when the custom authentication failed. Followed by disconnect!
    /// </summary>
    /// <remarks>
    /// Custom Authentication can fail due to user-input, bad tokens/secrets. 
    /// If authentication is successful, this method is not called. Implement OnJoinedLobby() or OnConnectedToMaster() (as usual). 
    /// </remarks>
    /// <param name="debugMessage">Contains a debug message why authentication failed.</param>
    void OnCustomAuthenticationFailed(string debugMessage);

    //OTHER
    void OnWebRpcResponse(OperationResponse response);

    /// <summary>Called when another player requests ownership of a PhotonView from you (the current owner).</summary>
    /// <param name="viewAndPlayer">The PhotonView and the Player requesting ownership.</param>
    void OnOwnershipRequest(object[] viewAndPlayer);

    void OnLobbyStatisticsUpdate();


    // CALLBACKS FOR PROPERTY AND FRIEND UPDATES
    void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged);

    /// <summary>
    /// Receives a single object array rather than typed parameters, like the failure callbacks
    /// above.
    /// </summary>
    void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps);

    /// <summary>
    /// Takes no arguments. The updated list is not passed in.
    /// </summary>
    void OnUpdatedFriendList();
}
