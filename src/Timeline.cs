using UnityEngine;

public class Timeline : MonoBehaviour {

	public void Play(string clip) {
	}

	public void Stop(string clip) {
	}
}
