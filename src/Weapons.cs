/*
 * Drives the weapon selector. It shows the current weapon icon and its remaining count, dims
 * itself when the local player cannot act, and fans WeaponButton children in or out with
 * LeanTween. SetUp retries every 0.2 s until two tanks exist; in networked games without a bot, it
 * binds to the tank whose PhotonView is local. Otherwise Update follows Tank.tankOnTurn.
 */
using UnityEngine;
 
using System;
using UnityEngine.UI;

/// <summary>
/// This class is used to visualize weapons in the game
/// </summary>
public class Weapons : MonoBehaviour {
	
	public Image selectedImage;

	public Sprite[] weaponIcons;
	public static Weapons instance;
	public GameObject mask;

	public bool animating;
	public bool isMultiplayer;
	public bool isBotGame;

	Tank tank;

	public bool showed;
	
	/// <summary>
	/// Setting up class.
	/// </summary>
	void  Start (){
		instance=this;
		Invoke("SetUp",0.2f);
	}

	void SetUp(){
		// Retries until both tank slots are filled, because tanks may register after this Start.
		if(Tank.tanks==null || Tank.tanks.Count<2 || Tank.tanks[0]==null || Tank.tanks[1]==null){
		
			Invoke("SetUp",0.2f);
			return;
		
		}
		if(isMultiplayer && !isBotGame){

			foreach(var t in Tank.tanks){
			
				if(t.GetComponent<PhotonView>().isMine)
					tank=t;
			
			}



		}
	}


	public void SetTank(Tank t){

		tank=t;
	
	}

	void  Update (){
		if(Tank.tankOnTurn==null) return ;
		
		if(!DisableCondition()){
			// Colours are compared before assigning, so the parent image alpha only changes on a
			// state switch: 0.5 when disabled, 0.75 when enabled.
			if(selectedImage.color !=new Color(1,1,1,0.5f)){
			
				selectedImage.color=new Color(1,1,1,0.5f);

				var img=selectedImage.transform.parent.GetComponent<Image>();
				img.color=new Color(img.color.r,img.color.g,img.color.b,0.5f);


			}
			

		}else if(selectedImage.color !=Color.white){
		
		selectedImage.color=Color.white;

		var img=selectedImage.transform.parent.GetComponent<Image>();
		img.color=new Color(img.color.r,img.color.g,img.color.b,0.75f);
		
	}

		// In multiplayer, tank stays as set by SetUp or SetTank.
		if(!isMultiplayer)
			tank=Tank.tankOnTurn;



		if(selectedImage.sprite!= weaponIcons[tank.weaponindex]){
		 selectedImage.sprite= weaponIcons[tank.weaponindex];

			
		}

		if(isMultiplayer && tank.weaponindex!=0){
			
			if(GetComponentInChildren<Text>().text!=Player.weaponsOwned[tank.weaponindex].ToString())

			GetComponentInChildren<Text>().text=Player.weaponsOwned[tank.weaponindex].ToString();

			// When the local count for the shown weapon reaches zero, the tank on turn falls back
			// to weapon 0.
			if(Player.weaponsOwned[tank.weaponindex]==0)
			Tank.tankOnTurn.weaponindex=0;

		}else{
		
			GetComponentInChildren<Text>().text=string.Empty;
		
		}
	}


	public void OnClick(){


		if(Condition()){
			if(showed){
			 Hide();
			}else{
			Show();
		}

		}

	}


	/// <summary>
	/// Matches DisableCondition and also requires that the tank is not being dragged; a tank
	/// without a PhotonView counts as local.
	/// </summary>
	bool Condition(){
		return !Tank.tankOnTurn.isDraged && !Tank.paused && !Tank.tankOnTurn.bot && (!Tank.tankOnTurn.GetComponent<PhotonView>() || Tank.tankOnTurn.GetComponent<PhotonView>().isMine);


	}

	bool DisableCondition(){

		return !Tank.paused && !Tank.tankOnTurn.bot && (!Tank.tankOnTurn.GetComponent<PhotonView>() || Tank.tankOnTurn.GetComponent<PhotonView>().isMine);


	}

	public void Show(){


		// Ignored while the selector rotation tween runs, so a show and a hide cannot overlap.
		if(LeanTween.isTweening(selectedImage.transform.parent.gameObject))return;

		mask.SetActive(true);
		showed=true;


		foreach(var b in GetComponentsInChildren<WeaponButton>()){
			
			// Spreads buttons 80 units apart starting at -170; for example, weapon 2 moves to x =
			// -10.
			LeanTween.moveLocalX(b.gameObject,-170+ b.weaponIndex*80,0.5f);
			
		}
		
		LeanTween.rotateAroundLocal(selectedImage.transform.parent.gameObject,Vector3.forward,360,0.5f);
		
	}
	public void Hide(){

		if(LeanTween.isTweening(selectedImage.transform.parent.gameObject))return;


		// The mask stays active until the 0.5 s slide-out has finished.
		Invoke("HideMask",0.5f);
		showed=false;
		
		foreach(var b in GetComponentsInChildren<WeaponButton>()){
			
			LeanTween.moveLocalX(b.gameObject,-300,0.5f);
			
		}
		
		LeanTween.rotateAroundLocal(selectedImage.transform.parent.gameObject,Vector3.forward,-360,0.5f);
		
		



	}

	void HideMask(){

		mask.SetActive(false);


	}
	
	
	
}
