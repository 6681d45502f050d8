using UnityEngine;

public class AccelerometerShower : MonoBehaviour {//visualize the accelerometer value
	Transform dot;
	Vector3 start;
	[SerializeField]
	float amp;
	[SerializeField]
	bool raw;
	// Use this for initialization
	void Start () {
		dot=transform.FindChild("dot");
		start=dot.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// Shows either raw input or the smoothed value as an offset from the dot's start, scaled
		// by amp. z is ignored.
		Vector3 accel;
		if(raw){
			accel = Input.acceleration;
		}else{
			accel = AccelControls.value;
		}
		Vector3 vec = new Vector3();
		vec.x=accel.x*amp;
		vec.y=accel.y*amp;
		vec+=start;
		dot.localPosition=vec;
	}
}
