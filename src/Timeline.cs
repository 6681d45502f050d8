using UnityEngine;

/// <summary>
/// Plays named clips; Stop rests on the named clip.
/// </summary>
public class Timeline : MonoBehaviour {
	public string clip;
	public bool playing;

	public void Play(string clip) {
		this.clip = clip;
		playing = true;
	}

	public void Stop(string clip) {
		this.clip = clip;
		playing = false;
	}
}
