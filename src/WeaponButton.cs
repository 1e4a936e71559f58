/*
 * On click, selects this weapon for the tank on turn; in multiplayer, it keeps its label showing
 * the owned count.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponButton : MonoBehaviour {



	public bool isMultiplayer;
	public int weaponIndex;

	public void OnMouseDown(){
	
		// Weapon 0, and any weapon in single-player, can always be chosen; other multiplayer
		// weapons need a positive count. Choosing one closes the Weapons panel two levels up.
		if(weaponIndex==0 || !isMultiplayer || Player.weaponsOwned[weaponIndex]>0){
			Tank.tankOnTurn.weaponindex=weaponIndex;
			transform.parent.parent.GetComponent<Weapons>().Hide();
		}
		
	}


	void Update(){
		if(isMultiplayer && GetComponentInChildren<Text>().text!=Player.weaponsOwned[weaponIndex].ToString()){
		
			// Weapon 0 shows no count.
			if(weaponIndex!=0)
				GetComponentInChildren<Text>().text=Player.weaponsOwned[weaponIndex].ToString();
			else
				GetComponentInChildren<Text>().text=string.Empty;

		
		}
	}



}
