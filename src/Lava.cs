using UnityEngine;

public class Lava : MonoBehaviour {
	public static float addedDisplaySpeed;
	public static bool calm;
}
