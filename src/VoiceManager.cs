/*
 * Plays random voice lines for two players through one AudioSource. Start gives each player a
 * distinct voice slot from 0 to 2, and that slot picks the clip inside each category list, so
 * every list needs at least three clips. PlaySound maps an event number to one or more categories.
 * Play speaks in the acting player's voice, and PlayOther speaks in the opponent's.
 */
using UnityEngine;
using System.Collections.Generic;

public class VoiceManager : MonoBehaviour {

	/// <summary>
	/// Voice slot for player index 0 and player index 1; the two values always differ.
	/// </summary>
	private int[] voiceIndex;

	public List<AudioClip> affirmitive;
	public List<AudioClip> aim;
	public List<AudioClip> boring;
	public List<AudioClip> brilliant;
	public List<AudioClip> exterminate;
	public List<AudioClip> gotya;
	public List<AudioClip> hurryup;
	public List<AudioClip> laugh;
	public List<AudioClip> leaveme;
	public List<AudioClip> miss;
	public List<AudioClip> perfect;
	public List<AudioClip> revange;
	public List<AudioClip> shoot;
	public List<AudioClip> cover;
	public List<AudioClip> victory;
	public List<AudioClip> watch;
	public List<AudioClip> woops;
	public List<AudioClip> yessir;


	public static VoiceManager instance;

	/// <summary>
	/// Looked up with GetComponent on each access.
	/// </summary>
	AudioSource audio{
		get{
			return GetComponent<AudioSource>();
		}

	}

	// Use this for initialization
	void Start () {
		instance=this;
	

		voiceIndex=new int[2];
		// The integer Random.Range excludes its upper bound, so the slot is 0, 1 or 2.
		voiceIndex[0]=Random.Range(0,3);
		voiceIndex[1]=voiceIndex[0];

		// Rerolls until the second player's slot differs from the first.
		while(voiceIndex[1] ==voiceIndex[0]){

			voiceIndex[1]=Random.Range(0,3);
		
		}

	}

	/* Sounds

		Enemy Hit:	'Gotya'

		Fire:'Aim','Shoot','Revange','Exterminate'
		Hit:'Yessir','Affirmitive','WATCH'
		Succes show: 'Brilliant','Laugh','Perfect'
		Succes Fail: 'Leaveme','Cover'
		Miss:'Woops'
		Miss other: 'Laugh','Miss'
		Enemy is too slow/boring:	'hurryup'
		Enemy is too slow/boring other:	'Boring'
		
		'Victory' in case of a win

	 */


	public static void PlaySound(int index,int playerIndex){
		// Default roll of 0 or 1; events 2, 3 and 4 use it directly to choose between an own line
		// and an opponent reaction.
		var rand=Random.Range(0,2);



		

		// An index outside 0 to 5 plays nothing.
		switch(index){
		case 0:
			rand=Random.Range(0,4);
			switch(rand){
			case 0:
			Play(instance.aim,playerIndex);
			break;
			case 1:

			Play(instance.shoot,playerIndex);
			break;
			case 2:
			Play(instance.revange,playerIndex);
			break;
			case 3:
			Play(instance.exterminate,playerIndex);break;
			}
			break;
		case 1:
			rand=Random.Range(0,3);
			switch(rand){
			case 0:
				Play(instance.yessir,playerIndex);break;
			case 1:
				Play(instance.affirmitive,playerIndex);break;
			case 2:
				Play(instance.watch,playerIndex);break;
			}
			break;
		// If rand is 0, one of four lines plays in the player's own voice; if it is 1, leaveme or
		// cover plays in the opponent's voice.
		case 2:
			switch(rand){
			case 0:
				rand=Random.Range(0,4);
				switch(rand){
				case 0:
					Play(instance.brilliant,playerIndex);break;
				case 1:
					Play(instance.laugh,playerIndex);break;
				case 2:
					Play(instance.perfect,playerIndex);break;
				case 3:
					Play(instance.gotya,playerIndex);break;
				}
				break;
			case 1:
				rand=Random.Range(0,2);
				switch(rand){
				case 0:
					PlayOther(instance.leaveme,playerIndex);break;
				case 1:
					PlayOther(instance.cover,playerIndex);break;
				}
				break;
			}
			break;
		case 3:
			switch(rand){
			case 0:
				Play(instance.woops,playerIndex);break;
			case 1:
				rand=Random.Range(0,2);
				switch(rand){
				case 0:
					PlayOther(instance.laugh,playerIndex);break;
				case 1:
					PlayOther(instance.miss,playerIndex);break;
				}
				break;
			}
			break;
		case 4:
			switch(rand){
			case 0:
				 Play( instance.hurryup,playerIndex);break;
			case 1:
				 PlayOther(instance.boring,playerIndex);break;
			}
			break;
		case 5:
			Play(instance.victory,playerIndex);
			break;
		}


	}

	/// <summary>
	/// playerIndex must be 0 or 1; the clip is taken at that player's voice slot.
	/// </summary>
	static void Play(List<AudioClip> clps,int playerIndex){


		var clip=clps[instance.voiceIndex[playerIndex]];

		instance.audio.PlayOneShot(clip);


	
	}

	static void PlayOther(List<AudioClip> clps,int playerIndex){


		// Swaps 0 and 1 so the opponent's slot is used; for example, 1 becomes 2 and wraps to 0.
		playerIndex++;
		if(playerIndex>1)
		playerIndex=0;
		
		var clip=clps[instance.voiceIndex[playerIndex]];

	

		instance.audio.PlayOneShot(clip);



	}

}
