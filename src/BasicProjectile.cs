using UnityEngine;

/// <summary>
/// A shooter's shot: flies at the character from where it was fired and goes back to the pool once
/// it leaves the play area (minX to maxX) or the view.
/// </summary>
public class BasicProjectile : MonoBehaviour {
	public static float minX;
	public static float maxX;
	public float speed = 8;
	Vector3 velocity;

	public void fire(Vector3 from) {
		transform.position = from;
		velocity = (MainChar.instance.transform.position - from).normalized * speed;
		GetComponent<Puppet>().SetUpdate(update);
	}

	void update() {
		Vector3 p = transform.position + velocity;
		float y = GameMaster.cam.WorldToScreenPoint(p).y;
		transform.position = p;
		if (p.x < minX || p.x > maxX || y < -200 || y > GameMaster.cam.pixelHeight + 200) {
			GetComponent<Pooled>().pool();
		}
	}
}
