/*
 * Syncs a tank between two players over Photon. The owner streams position, barrel rotation, hp,
 * fuel and total time. Remote copies store the pose and ease toward it each frame, but take the
 * stats directly. On spawn, instantiation data sets the skin and side, registers the tank in a
 * static two-slot table, and starts the match once both slots are filled. Each owner also sends
 * its avatar image as PNG to the other players.
 */
using UnityEngine;

public class PersonNetwork : Photon.MonoBehaviour
{
	private Vector3 correctPlayerPos = Vector3.zero; // We lerp towards this
	private Quaternion correctPlayerRot = Quaternion.identity; 
	
	
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(transform.position);
			stream.SendNext(this.GetComponent<Tank>().barreal.localRotation);
				stream.SendNext(this.GetComponent<Tank>().hp);
				stream.SendNext(this.GetComponent<Tank>().fuel);
				stream.SendNext(this.GetComponent<Tank>().totalTime);
		}
		else
		{
			// Reads must follow the write order above: position, rotation, hp, fuel, total time.
			correctPlayerPos = (Vector3)stream.ReceiveNext();
			correctPlayerRot = (Quaternion)stream.ReceiveNext();
						this.GetComponent<Tank>().hp = (float)stream.ReceiveNext();
						this.GetComponent<Tank>().fuel = (float)stream.ReceiveNext();
						this.GetComponent<Tank>().totalTime = (float)stream.ReceiveNext();
		}
	}
	private void Update()
	{
		if (!GetComponent<PhotonView>().isMine)
		{
			// Gaps under 5 units are smoothed, while gaps of 5 units or more snap at once instead
			// of sliding across.
			if (Vector3.Distance(transform.position, correctPlayerPos) < 5) {
				transform.position = Vector3.Lerp(transform.position,correctPlayerPos,Time.deltaTime * 10);
			} else {
				transform.position = correctPlayerPos;
			}
			this.GetComponent<Tank>().barreal.localRotation = Quaternion.Lerp(this.GetComponent<Tank>().barreal.localRotation,correctPlayerRot,Time.deltaTime * 10);
		}
	}

	private void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		object[] data = GetComponent<PhotonView> ().instantiationData;
		int skinType = (int)data [0];
		bool r = (bool)data [1];
		GetComponent<Tank> ().reversed = r;
		GetComponent<Tank> ().SetSkin (skinType);
		// Reversed tanks take slot 1 and the others take slot 0.
		int j = 1;
		if (!r) {
			j = 0;
		}
		Tank.tanks [j] = GetComponent<Tank> ();
		if (Tank.tanks.Count > 1 && Tank.tanks [0] != null && Tank.tanks [1] != null) {
			Invoke ("StartGame", 0.2f);
		}
		Invoke ("SendImage",.10f);
	}

	private void SendImage() {
			if (GetComponent<PhotonView> ().isMine && Login.avatar != null) {
				byte[] imageByte =Login.avatar.EncodeToPNG();
				// A buffered RPC, so a player who joins later still receives the image.
				GetComponent<PhotonView> ().RPC ("SendId", PhotonTargets.OthersBuffered, imageByte);
			}
	}

	[PunRPC]
	private void SendId(byte[] receivedByte) {
		Texture2D tex = new Texture2D(1,1);
		tex.LoadImage(receivedByte);
		Login.avatar2 = tex;
	}

	private void StartGame() {
		foreach (Tank t in Tank.tanks) { 
			t.enabled = true;
		}
		Tank.paused = false;
		MultiplayerGameManager.instance.show.SetActive(true);
		MultiplayerGameManager.instance.hide.SetActive(false);
		MultiplayerGameManager.instance.a1.tank = Tank.tanks [0];
		MultiplayerGameManager.instance.a2.tank = Tank.tanks [1];
	}

}
