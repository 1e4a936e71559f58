using UnityEngine;

/// <summary>
/// Wind script.
/// </summary>
public class Wind : MonoBehaviour {
	
	/// <summary>
	/// Value ot the wind, between -1 and 1.
	/// </summary>
	public static float value;
	/// <summary>
	/// The progress bar for a positive wind.
	/// </summary>
	public Transform pBar;
	/// <summary>
	/// The progress bar for a negative wind.
	/// </summary>
	public Transform mBar;
	/// <summary>
	/// Initialize.
	/// </summary>
	void  Start (){
		// The wind display deactivates itself at start. Nothing here reads or writes value.
		gameObject.SetActive(false);
	}
}
