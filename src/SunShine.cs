/*
 * Animates a UI Image every frame: it spins it about the Z axis, pulses its scale between the
 * starting size and 12% above it, and pulses its alpha between 0.5 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SunShine : MonoBehaviour {

private float revolutionsPerMinute = 10;

	private float startSize;
	private float maxSize;

	private float growthCoef=0.0015f;
	private bool grow = true;
	private float alphaCoef = 0.02f;

	private bool alphaGrow;

	private Image img;

	void Start () {
		startSize = transform.localScale.x;
		maxSize = startSize * 1.12f ;
		img = GetComponent<Image>();
	}

	void Update () {

		// Six degrees per second is one revolution per minute, so 10 rpm turns 60 degrees per
		// second.
		transform.Rotate(new Vector3(0f,0f,6f*revolutionsPerMinute*Time.deltaTime));

		SizeChange ();
		AlphaChange ();
	}

	void SizeChange(){

		if (grow) {
			transform.localScale = new Vector3(transform.localScale.x + growthCoef,transform.localScale.y + growthCoef,transform.localScale.z + growthCoef);
		}
		if (!grow) {
			transform.localScale = new Vector3(transform.localScale.x - growthCoef,transform.localScale.y - growthCoef,transform.localScale.z - growthCoef);
		}

		// Only the x scale decides when direction flips, and it can overshoot either bound by up
		// to growthCoef before reversing.
		if (transform.localScale.x > maxSize) {
			grow = false;
		}

		if (transform.localScale.x < startSize) {
			grow = true;
		}
	}



	/// <summary>
	/// alphaGrow starts false, so the alpha first falls toward 0.5.
	/// </summary>
	void AlphaChange(){

		if (alphaGrow) {
			img.color = new Color(img.color.r,img.color.g,img.color.b,img.color.a+alphaCoef);
		}

		if (!alphaGrow) {
			img.color = new Color(img.color.r,img.color.g,img.color.b,img.color.a-alphaCoef);
		}

		if (img.color.a >= 1) {
			alphaGrow = false;
		}

		if (img.color.a <= 0.5f) {
			alphaGrow = true;
		}

	}
}
