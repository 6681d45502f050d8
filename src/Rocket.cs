using UnityEngine;

public class Rocket : MonoBehaviour {
	public void getPlayerForFloor() {
	}
}
