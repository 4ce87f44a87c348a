using UnityEngine;

/// <summary>
/// Plays the prey sounds and the game's state sounds through this object's AudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundManager : SingeltonBase<SoundManager> {

	public AudioClip[] preyClips;
	// Indexed by (int)GameManager.SoundState.
	public AudioClip[] stateClips;

	public void PlayPreySound (int index) {
		Play (preyClips, index);
	}

	public void PlayStateSound (GameManager.SoundState state) {
		Play (stateClips, (int)state);
	}

	private void Play (AudioClip[] clips, int index) {
		if (clips != null && index >= 0 && index < clips.Length && clips [index] != null)
			GetComponent<AudioSource> ().PlayOneShot (clips [index]);
	}
}
