using UnityEngine;

public class Wave : MonoBehaviour {

	public Vector3 movement;

	// Use this for initialization
	void Start () {
		// Ping-pongs between the start position and start plus movement, taking half a second each
		// way.
		LeanTween.move(gameObject,transform.position+movement,0.5f).setLoopPingPong();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
