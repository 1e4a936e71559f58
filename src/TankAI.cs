/*
 * Plays a bot tank's turn. Once per turn it either aims at once or drives for 0.5 to 2 seconds and
 * then aims. Aiming sweeps the barrel angle in half-degree steps, one step per frame, checking
 * FireUpRocket's projected path, and fires weapon 0 at power 4.3 when the path ends within 2 units
 * of the other tank.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TankAI : MonoBehaviour {
	public Tank other;
	void Start () {
		// Keeps the last Tank found that is not this one.
		foreach(Tank t in FindObjectsOfType<Tank>()){
			if(t!=GetComponent<Tank>()){
				other=t;
			}
		}
	}
	public int mode=0;
	bool played=false;
	float curAngle=0;
	float angle=10;
	int way=1;
	void Update () {
		// The played flag limits the decision to once per turn.
		if(Tank.tankOnTurn==GetComponent<Tank>() && !played && !(Tank.paused)){
			played=true;
			// Aims at once with a 10% chance or when out of fuel.
			if(Random.Range(0,100)<10 || GetComponent<Tank>().fuel<=0){
				//play
				if(Camera.main.WorldToScreenPoint(transform.position).x>Camera.main.WorldToScreenPoint(other.transform.position).x){
					way=1;
				}else{
					way=-1;
				}
				curAngle=0;
				Invoke("Play",1);
			}else{
				//move
				float move;
				// Drives +1 with a 30% chance and -1 otherwise.
				if(Random.Range(0,100)<30){
					move=1;
				}else{
					move=-1;
				}
				float t=Random.Range(0.5f,2);
				StartCoroutine(Move(move,t));
			}
		}
		// Off turn, it clears the flag, the movement and the power so the next turn starts fresh.
		if(Tank.tankOnTurn!=GetComponent<Tank>()){
			played=false;
			GetComponent<Tank>().horizontal=0;
			GetComponent<Tank>().power=0;
		}
	}
	IEnumerator Move(float move,float t){
		GetComponent<Tank>().horizontal=move;
		yield return new WaitForSeconds(t);
		GetComponent<Tank>().horizontal=0;
		if(Camera.main.WorldToScreenPoint(transform.position).x>Camera.main.WorldToScreenPoint(other.transform.position).x){
			way=1;
		}else{
			way=-1;
		}
		// After driving, the sweep restarts at 90 degrees; the branch that aims at once keeps the
		// previous angle.
		angle=90;
		GetComponent<Tank>().barreal.localEulerAngles=new Vector3(angle,-90,0);
		curAngle=0;
		Play();
	}
	void Play(){
		GetComponentInChildren<FireUpRocket>().power=4.3f;
		GetComponent<Tank>().power=4.3f;
		GetComponent<Tank>().barreal.localEulerAngles=new Vector3(angle,-90,0);
		List<Vector2> points=new List<Vector2>();
		points.AddRange(GetComponentInChildren<FireUpRocket>().GetProjectionPointsHited());
		// After 720 steps either way without a match it fires at a random angle from 30 to 150.
		if(Mathf.Abs(curAngle)>360){
			angle=Random.Range(30,150);
			GetComponent<Tank>().barreal.localEulerAngles=new Vector3(angle,-90,0);
			GetComponentInChildren<FireUpRocket>().SentRocket(4.3f,0,false,GetComponent<Tank>().tankIndex);
			return;
		}
		// Projected points are relative to the FireUpRocket position, so the last point is offset
		// by it before the distance is measured.
		if(points.Count>0 && Vector3.Distance(other.transform.position,(Vector3)points[points.Count-1]+GetComponentInChildren<FireUpRocket>().transform.position)<2){
			GetComponentInChildren<FireUpRocket>().SentRocket(4.3f,0,false,GetComponent<Tank>().tankIndex);
		}else{
			curAngle+=0.5f*way;
			angle+=0.5f*way;
			if(Tank.tankOnTurn==GetComponent<Tank>() && !Tank.paused){
				// Schedules itself again about one frame later; the sweep stops if the turn passes
				// or the game is paused.
				Invoke("Play",Time.deltaTime);
			}
		}
	}
}
