using UnityEngine;

public class WeaponShopSelect : MonoBehaviour {

	public BuyWeapon buy;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the Select component's choice into the purchase target every frame.
		buy.weaponIndex=GetComponent<Select>().selectedIndex;
	}
}
