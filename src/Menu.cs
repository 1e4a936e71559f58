/*
 * Shows the shared footer image once, when the menu scene starts.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	void Start () 
	{
		MenuFooterImage.instance.Show();	
	}
	
	void Update () 
	{
		
	}
}
