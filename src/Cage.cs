using UnityEngine;

public class Cage : MonoBehaviour {
	public bool isBroken;
	public bool isLast;
	public bool isLocked;

	public void init2() {
	}
}
