/*
 * Each frame copies the Select component's selected index into buy.tankIndex.
 */
using UnityEngine;

public class TankShopSelect : MonoBehaviour {
	public BuyTank buy;
	void Start () {
	
	}

	void Update () {
		buy.tankIndex=GetComponent<Select>().selectedIndex;
	}
}
