/*
 * Keeps one audio object alive across scene loads, plays effects by index through one shared
 * source, and turns the static music and sound toggles into volumes. Start keeps the first
 * instance and destroys later copies, and SetAllUp runs at start and after each level load.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager instance;

	public AudioClip[] clips;
	public AudioClip[] musics;
	public AudioSource source;
	public AudioSource music;

	public static bool musicEnabled = true;
	public static bool soundEnabled = true;

	void Start () {
		if (instance == null) {
			GameObject.DontDestroyOnLoad (gameObject);
			instance = this;
		}
		if (instance != this) {
			GameObject.Destroy (gameObject);
		}

		SetAllUp ();
	}

	public static void SetAllUp() {
		if (musicEnabled) {
			instance.music.volume = 0.5f;
		} else {
			instance.music.volume = 0;
		}
		float sfxVol = 0;
		if (soundEnabled) {
			sfxVol = 1f;
		}
		// FindObjectsOfType finds only active sources, so the manager children below are searched
		// with inactive ones included.
		AudioSource[] sources = FindObjectsOfType<AudioSource> ();
		foreach (AudioSource a in sources) {
			if(a != instance.music)
				a.volume = sfxVol;
		}

		if (GameManager.instance != null) {
			AudioSource[] sources2 = GameManager.instance.GetComponentsInChildren<AudioSource> (true);
			foreach (AudioSource a in sources2) {
				if (a != instance.music)
					a.volume = sfxVol;
			}
		}
		if (MultiplayerGameManager.instance != null) {
			AudioSource[] sources2 = MultiplayerGameManager.instance.GetComponentsInChildren<AudioSource> (true);
			foreach (AudioSource a in sources2) {
				if (a != instance.music)
					a.volume = sfxVol;
			}
		}
	}

	/// <summary>
	/// The index c goes into clips unchecked, so a value outside the array throws.
	/// </summary>
	public static void Play(int c) {
		if (instance == null)
			return;

		instance.source.Stop ();
		instance.source.clip = instance.clips [c];
		instance.source.Play ();
	}

	void OnLevelWasLoaded (int level) {
		SetAllUp ();
	}

}
