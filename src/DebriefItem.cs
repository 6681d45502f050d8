using UnityEngine;

public class DebriefItem : MonoBehaviour {

	public void notYetAppeared() {
	}

	public void appeared() {
	}

	public void appear() {
	}
}
