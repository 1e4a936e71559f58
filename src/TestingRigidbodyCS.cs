/*
 * Animates the object named Sphere1 with a one-second quarter turn about the forward axis and an
 * endlessly repeating move.
 */
using UnityEngine;

public class TestingRigidbodyCS : MonoBehaviour {

	GameObject ball1;

	void Start () {
		ball1 = GameObject.Find("Sphere1");

		LeanTween.rotateAround(ball1, Vector3.forward, -90f, 1f);

		// A setRepeat of -1 repeats the move without end, starting after a one-second delay.
		LeanTween.move(ball1, new Vector3(2f,0f,7f),1f).setDelay(1f).setRepeat(-1);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
