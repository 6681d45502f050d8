using UnityEngine;

public class BasicEnemy : MonoBehaviour {
	public static float centerMinX;
	public static float centerMaxX;
	public static OrdereredLayer layer;
	public static int numDangerous;
	public static bool lifeUpHasSpawned;
	public float vX;
	public float vY;

	public void init2() {
	}

	public void fillerSpawn() {
	}
}
