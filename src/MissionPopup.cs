using UnityEngine;

public class MissionPopup : MonoBehaviour {

	public static void showPopup(string pic, string description, bool isAchievement = false, string title = "") {
	}
}
