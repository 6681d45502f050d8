using UnityEngine;

public class SpeedMeter : MonoBehaviour {
	public float maxSpeed;
	public float curSpeed;
}
