using UnityEngine;

public class MissionPageController : MonoBehaviour {

	public void Confirm() {
	}
}
