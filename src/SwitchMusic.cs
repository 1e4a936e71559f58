/*
 * After a 0.2 second delay, it replaces the SoundManager music clip with musics[index] and
 * restarts playback.
 */
using UnityEngine;
using System.Collections;

public class SwitchMusic : MonoBehaviour {
	public int index;
	IEnumerator Start () {
		yield return new WaitForSeconds(0.2f);
		SoundManager.instance.music.Stop();
		SoundManager.instance.music.clip=SoundManager.instance.musics[index];
		SoundManager.instance.music.Play();
	}
}
