using UnityEngine;

public class BasicProjectile : MonoBehaviour {
	public static float minX;
	public static float maxX;
}
