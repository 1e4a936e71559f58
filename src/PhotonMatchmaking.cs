/*
 * Finds a two-player room. After connecting, it joins an SQL lobby, scans the room list from
 * roomIndex while skipping full rooms, and joins or creates a room named after that index. A
 * failed join bumps the index and retries. Update falls back to the bot scene once more than 15
 * seconds pass while connected and ready, and disables itself when the room holds two players. The
 * master client that creates a room calls SetTerrain.Ready once, guarded by done.
 */
using UnityEngine;
using System.Collections;

public class PhotonMatchmaking :  Photon.MonoBehaviour {

		int i;
		float timer;
		int waitTime;
		public int roomIndex;
		public bool done;
		bool created;

		void Awake() {
				PhotonNetwork.autoJoinLobby = false;
				if (!PhotonNetwork.connected) {
						PhotonNetwork.ConnectUsingSettings ("v1.0");
				}
				waitTime = Random.Range (20, 300);
		}
	
		void Update () {
			if (!PhotonNetwork.connected) {
					return;
			}
		if (!PhotonNetwork.connectedAndReady) {
					return;
				}

			// The timer only counts frames spent connected and ready, and disabling this component
			// below stops it.
			if (timer > 15) {
				Application.LoadLevel ("PlayWithBot");

			}
		timer +=Time.deltaTime;
			
		if(PhotonNetwork.room != null)	{
				if (PhotonNetwork.room.playerCount == 2) {
					enabled = false;
					
				}
		}
	}

		void FindMatch() {
			
				Debug.Log ("is in room"+PhotonNetwork.inRoom);
				Debug.Log ("is in loby"+PhotonNetwork.insideLobby);
				RoomInfo[] rooms = PhotonNetwork.GetRoomList();
				Debug.Log ("||||||"+rooms.Length);
				// Counts full rooms from roomIndex on and stops at the first room that is not full, so
				// rooms already passed are not counted again.
				for (int i = roomIndex; i < rooms.Length; i++) {
				if (rooms [i].playerCount == 2) {

						Debug.Log (rooms [i].playerCount);
						roomIndex++;

					}else{
						break;
					}
				}
		TypedLobby lobby = new TypedLobby ("mLobby", LobbyType.SqlLobby);
		// Clients that reach the same index get the same room name and so end up in one room.
		string mroomName = "com.garsanor.clashoftanks.RoomIndex:" + roomIndex.ToString() ;
		RoomOptions options = new RoomOptions (){ isVisible = true, maxPlayers = 2,isOpen =true };
		PhotonNetwork.JoinOrCreateRoom(mroomName,options,lobby);

		}

		public void OnPhotonJoinRoomFailed(object[] codeAndMsg)
		{
				Debug.Log ("ful room");
			//join other room
				Debug.Log ("is in room"+PhotonNetwork.inRoom);
				Debug.Log ("is in loby"+PhotonNetwork.insideLobby);
				RoomInfo[] rooms = PhotonNetwork.GetRoomList();
				Debug.Log ("||||||"+rooms.Length);
				// Moves past the room that refused the join before searching again.
				roomIndex++;
			
				FindMatch ();
		}

		public void OnCreatedRoom() {
			Debug.Log ("ROOOM CREATED");
				if (done == true) {
						return;
				}	
			
				if (PhotonNetwork.isMasterClient) {
						GetComponent<SetTerrain> (). Ready ();
						done = true;
				}
				
		}
		
		void OnConnectedToMaster() {
			Debug.Log ("connected to master");
				TypedLobby lobby = new TypedLobby ("mLobby", LobbyType.SqlLobby);
				PhotonNetwork.JoinLobby (lobby);
				
		}

		void OnJoinedLobby() {
			FindMatch ();
		}

	private void Create() {
		if (created) {
			return;
		}
		Debug.Log ("creating");
		TypedLobby lobby = new TypedLobby ("mLobby", LobbyType.SqlLobby);
		RoomOptions options = new RoomOptions () {
			isOpen = true,
			isVisible = true,
			maxPlayers = 2,
			customRoomProperties = new ExitGames.Client.Photon.Hashtable() { {"C0",SelectMap.selectedIndex} },
			customRoomPropertiesForLobby = new string[] {"C0"}
		};
		// A null name lets the server pick one, and the selected map index is published to the
		// lobby as C0.
		created = PhotonNetwork.CreateRoom (null, options, lobby);
		GetComponent<SetTerrain> (). Ready ();
	}
		
}
