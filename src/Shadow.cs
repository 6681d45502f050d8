using UnityEngine;

/// <summary>
/// A caster's shadow on the wall behind it, at the shared opacity, darkening to black as the lava
/// nears (lavaPercent 0 to 1).
/// </summary>
public class Shadow : MonoBehaviour {
	public static float lavaPercent;
	public static float opacity;
	public static float opacityNormal = 0.5f;
	public string graph;
	public Transform toFol;
	tk2dSprite sprite {
		get { return GetComponent<tk2dSprite>(); }
	}

	public void start() {
		sprite.SetSprite(graph);
	}

	public void update() {
		if (toFol) {
			transform.position = toFol.position + new Vector3(12, -12, 1);
		}
		sprite.color = new Color(0, 0, 0, opacity + (1 - opacity) * lavaPercent);
	}
}
