/*
 * Moves the child 'dot' to show tilt, read from gravity, device acceleration or the static input
 * field, scaled by 100 and clamped to length 100.
 */
using UnityEngine;


public class SensorAccelerometer : MonoBehaviour {

	private Transform dot;
	[SerializeField]
	private bool gyro;
	[SerializeField]
	private bool other;
	public static Vector3 input;

	void Awake(){
		dot = transform.FindChild("dot");
	}

	void Update(){
		Vector3 vel = new Vector3();
		if (gyro){
			vel = Sensor.gravity;
		}
		else if (!other){
			vel = Input.acceleration;
		}
		else {
			vel = input;
		}
		vel *= 100f;
		if (vel.magnitude>100f){vel = vel.normalized*100f;}
		vel.z = -0.2f;
		dot.localPosition = vel;
	}

}
