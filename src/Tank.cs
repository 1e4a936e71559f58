/*
 * Represents one tank that is controlled by input, a bot or the network. Each frame Update snaps
 * the tank to the ground and moves it from the decaying horizontal value that SetMove builds up.
 * Aim turns the barrel and sets the shot power from a drag, and Fire hands that power to
 * FireUpRocket. Hit and Death end the match through GameManager or MultiplayerGameManager. The
 * static tanks list, tankOnTurn and paused are shared by all tanks.
 */
using UnityEngine;
using System.Collections.Generic;
public class Tank : MonoBehaviour {
	public Transform barreal;
	public SpriteRenderer barrealGraphics;
	public Transform tankGraphic;
	/// <summary>
	/// Returns 1 only when this tank is the second entry of the static tanks list; every other tank
	/// reads 0.
	/// </summary>
	public int tankIndex{
		get{
			if(tanks[1]==this){
				return 1;
			}
			return 0;
		}
	}
	private bool isGrounded;
	/// <summary>
	/// Horizontal x limits; once past one, the tank can only move back toward the centre.
	/// </summary>
	private Vector2 bounds=new Vector2(-13,13);
	private Animator animator;

	public static int selected1=-1;
	public static int selected2=-1;
	void Start(){
		// Stores the serialized hp and fuel as maxima; for a tank without a PhotonView, SetSkin
		// then overwrites them from the stat table.
		maxhp=hp;
		maxfuel=fuel;
		if(!GetComponent<PhotonView>()){
			SetSkin();
		}

	}
	/// <summary>
	/// Works like the parameterless SetSkin but takes the skin index directly; skins[indx] must
	/// exist.
	/// </summary>
	public void SetSkin(int indx){
		SetStat(indx);
		GameObject g=(GameObject)Instantiate(skins[indx]);
		tankGraphic=g.transform;
		tankGraphic.parent=transform;
		tankGraphic.localPosition=Vector3.zero;
		animator=tankGraphic.GetComponent<Animator>();
		Reverse();
		barrealGraphics.sprite=barrealskins[0];
	}
	public void SetSkin(){
		// Uses the stored choice for this tank's slot, or a random skin from 0 to 4 when none was
		// made (-1).
		int ind=0;
		if(tankIndex==0){
			if(selected1>=0){
				ind=selected1;
			}else{
				ind=Random.Range(0,5);
			}
		}
		if(tankIndex==1){
			if(selected2>=0){
				ind=selected2;
			}else{
				ind=Random.Range(0,5);
			}
		}
		SetStat(ind);
		GameObject g=(GameObject)Instantiate(skins[ind]);
		tankGraphic=g.transform;
		tankGraphic.parent=transform;
		tankGraphic.localPosition=Vector3.zero;
		animator=tankGraphic.GetComponent<Animator>();
		Reverse();
		barrealGraphics.sprite=barrealskins[0];
	}
	void SetStat(int indx){  //создание собственного танка
		// Holds three values per skin: hp and fuel both read the first, precision the second and
		// speed the third. For index 2, {3,0,1} gives hp 180, fuel 100+100*3*0.2 = 160, precision
		// 10 and speed 3+2*1*0.25 = 3.5.
		float[] statsTank = {0,1,1,   0,2,2,   3,0,1,    2,2,2,  1,3,3};
		hp=GetHp((int)statsTank[indx*3]);
		maxhp=GetHp((int)statsTank[indx*3]);
		fuel=100+100*statsTank[indx*3]*0.2f;
		maxfuel=100+100*statsTank[indx*3]*0.2f;
		precision=GetPrecision((int)statsTank[indx*3+1]);
		speed=3+2*statsTank[indx*3+2]*0.25f;
	}
	/// <summary>
	/// Maps a level from 1 to 3 to hit points; any other level, including 0, gives 100.
	/// </summary>
	float GetHp(int i){ 
		switch (i) {
		case 1:
			return 120;
		case 2:
			return 140;
		case 3:
			return 180;
		default:
			return 100;
		}
	}
	/// <summary>
	/// Maps a level from 1 to 3 to precision; any other level gives 10.
	/// </summary>
	int GetPrecision(int i){
		switch (i) {
		case 1:
			return 12;
		case 2:
			return 14;
		case 3:
			return 16;
		default:
			return 10;
		}
	}
	public float hp=100;
	[HideInInspector]
	public float maxhp=100;
	public float fuel=100;
	[HideInInspector]
	public float maxfuel=100;
	[HideInInspector]
	public int precision=2;
	public static Tank tankOnTurn;
	public static List<Tank> tanks;

	public WeaponImages image1;
	public WeaponImages image2;

	public SpriteRenderer selected;
	void Update () {
		// Only the tank on turn shows its highlight; the ground check runs before Controls so
		// movement uses the current grounded state.
		selected.enabled=tankOnTurn==this;

		CheckGround();
		Controls();

	}

	public static bool paused;
	public void Aim(Vector3 startInput){
		// Only the tank on turn reacts, and only while the game is not paused.
		if(tankOnTurn==this && ! paused){
			if(Weapons.instance.showed){
				Weapons.instance.Hide();
			}
			isDraged=true;
			// The aim point is the tank position moved by the drag from startInput to the pointer
			// in world space; z takes the barrel's z so LookAt turns it within the plane.
			Vector3 dir=transform.position-(startInput-Camera.main.ScreenToWorldPoint(Input.mousePosition));
			dir=new Vector3(dir.x,dir.y,barreal.position.z);
			barreal.LookAt(dir);
			power=Vector3.Distance(barreal.position,dir);

			// The distance from the barrel to the aim point becomes power, capped at 5 and shared
			// with FireUpRocket.
			if(power>5){
				power=5;
			}
			GetComponentInChildren<FireUpRocket>().power=power;
		}
	}
	public int weaponindex;
	public GameObject[] skins;
	public Sprite[] barrealskins;
	public bool reversed;
	public bool bot;
	[HideInInspector]
	public bool isDraged=false;
	public  float power=0;

	public void Fire(){
		// Acts only after Aim set isDraged; a shot needs power above 1, and power is reset in
		// every case.
		if(isDraged){
			isDraged=false;
			if(power>1){
				// A networked tank fires only weapon 0 or an owned weapon, using up one of it. An
				// offline tank always fires and then sets paused, and uses up a weapon only in bot
				// games.
				if(GetComponent<PhotonView>()){
					if(weaponindex==0 || Player.weaponsOwned[weaponindex]>0){
						GetComponentInChildren<FireUpRocket>().SentRocket(power,weaponindex,true,tankIndex);
						if(weaponindex>0){
							Player.SetWeapon(weaponindex,-1);
						}
					}
				}else{
					GetComponentInChildren<FireUpRocket>().SentRocket(power,weaponindex,false,tankIndex);
					if(GameManager.instance.bot && weaponindex>0){
						Player.SetWeapon(weaponindex,-1);
					}
					paused=true;
				}
			}
			power=0;
		}
	}
	public void Reset(){
		power=0;
	}

	public float horizontal=0;
	public float speed=3;
	public float totalTime=120;
	public float turnTime=60;

	void Controls(){
		// A grounded tank moves along x only if the one-unit ray ahead finds nothing and it is
		// inside bounds or heading back in. Fuel drops by 0.3 times the input each frame. A tank
		// in the air falls at 8 units per second.
		Vector3 move=Vector3.zero;
		if(isGrounded){
			int way=1;
			if(horizontal<0){
				way=-1;
			}
			RaycastHit2D[] hits=Physics2D.RaycastAll(transform.position+Vector3.up,Vector3.right*way,1);
			if(transform.position.x>bounds.x || horizontal>0){
				if(transform.position.x<bounds.y  || horizontal<0){
					if(hits.Length==0){
						move+=Vector3.right*horizontal*speed;
						fuel-=Mathf.Abs(horizontal)*0.3f;

					}
				}
			}
					
		}else{
			move=-Vector3.up*8;
		}
		transform.position+=move*Time.deltaTime;
		animator.enabled=horizontal!=0;
		// For tanks that are not bots, input decays toward zero by deltaTime each frame and snaps
		// to 0 within one step; bots keep whatever TankAI sets.
		if(!bot){
			if(horizontal>Time.deltaTime){
				horizontal-=Time.deltaTime;

			}
			if(horizontal<-Time.deltaTime){
				horizontal+=Time.deltaTime;
				
			}
			if(horizontal<Time.deltaTime && horizontal>-Time.deltaTime){
				horizontal=0;
			}
		}
	}

	void CheckGround(){
		// Casts 1.7 units downward from one unit above the pivot. The last hit tagged Ground
		// places the tank 0.5 above it and eases its up vector toward the surface normal.
		RaycastHit2D[] hits=Physics2D.RaycastAll(transform.position+Vector3.up,-Vector3.up,1.7f);
		isGrounded=false;
		RaycastHit2D hit=new RaycastHit2D();


		if(hits.Length>0){

			foreach(RaycastHit2D h in hits){
				if(h.transform.tag=="Ground"){
					isGrounded=true;
					hit=h;
				}
			}
		}
		if(isGrounded){
			transform.position=hit.point+0.5f*Vector2.up;
			transform.up=Vector3.Lerp(transform.up,hit.normal,Time.deltaTime*10);
		}
	}
	public void SetMove(float m){
		// While paused, input is cleared rather than accumulated.
		if(paused){
			horizontal=0;
			return;
		}
		// Acceleration is added only while fuel exceeds the size of the current input; the value is
		// clamped to -1..1.
		if(fuel>Mathf.Abs(horizontal)){
			// At a deltaTime of 0.02, each call with m=1 adds 0.04, so it reaches the cap of 1
			// after 25 calls.
			horizontal+=m*Time.deltaTime*2;
		}
		if(horizontal>1){
			horizontal=1;
		}
		if(horizontal<-1){
			horizontal=-1;
		}
	}
	public void Hit(float damage){
		// Health is clamped at 0, and Death runs on every hit that leaves it at or below 0.
		hp-=damage;
		if(hp<=0){
			hp=0;
			Death();
		}
	}
	public void Death(){
		// The first tank's death ends the match with 2 and any other tank's with 1; a PhotonView
		// sends the result through the multiplayer manager.
		if(GetComponent<PhotonView>()){
			if(tanks[0]==this){
				MultiplayerGameManager.End(2);
			}else{
				MultiplayerGameManager.End(1);
			}
		}else{
			if(tanks[0]==this){
				GameManager.End(2);
			}else{
				GameManager.End(1);
			}
		}
	}
	public void Reverse(){
		// Mirrors the graphic on x and swaps the barrel's rotation and x offset so it faces the
		// other side.
		if(reversed){
			tankGraphic.localScale=new Vector3(-1,1,1);
			barreal.transform.localEulerAngles=new Vector3(9,90,180);
			barreal.transform.localPosition=new Vector3(-0.13f,0.23f,0.36f);
		}else{
			tankGraphic.localScale=Vector3.one;
			barreal.transform.localEulerAngles=new Vector3(9,-90,0);
			barreal.transform.localPosition=new Vector3(0.13f,0.23f,0.36f);
		}
	}
}
