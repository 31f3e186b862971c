/*
 * Keeps one instance, reached through i once Awake has run, with the game's audio sources set in
 * the editor; PlayVoice puts a named clip on the shared voice source, and PlayVib vibrates only
 * while DataControl.i.vibrationOn is set.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour {

	public static SoundControl i;

	public AudioSource bonusSoul;
	public AudioSource itemBuy;
	public AudioSource getSoul;
	public AudioSource bTap;
	public AudioSource gaugePlus;
	public AudioSource groundFall;
	public AudioSource groundFall2;
	public AudioSource deadSun;
	public AudioSource deadSun2;

	public AudioSource overghost1;
	public AudioSource overghost2;
	public AudioSource overghost3;
	public AudioSource overghost4;
	public AudioSource overghost5;

	public AudioSource oldghost1;
	public AudioSource oldghost2;
	public AudioSource oldghost3;
	public AudioSource oldghost4;
	public AudioSource oldghost5;

	public AudioSource voice;
	public AudioClip[] voiceClips;

	void Awake () {
		i = this;
	}

	public void PlayVoice (string name) {
		// The first clip whose name matches replaces any voice still playing on the source, and a
		// name with no match plays nothing.
		foreach (AudioClip clip in voiceClips) {
			if (clip.name == name) {
				voice.clip = clip;
				voice.Play ();
				return;
			}
		}
	}

	public void PlayVib () {
		if (DataControl.i.vibrationOn) {
			Handheld.Vibrate ();
		}
	}
}
