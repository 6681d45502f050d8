/*
 * Turns device tilt into a smoothed horizontal value that the static value property exposes each
 * physics step, with y and z always zero. checkOrientation compares the gravity sensor, rotated by
 * 0, 90, 180 and 270 degrees, with Input.acceleration to find the rotation that lines them up.
 * Until the same rotation has won 10 qualifying frames, FixedUpdate reads Input.acceleration;
 * after that it reads rotated gravity. The x component is then scaled, emphasized and clamped,
 * added to a short history, averaged over a window that shrinks when tilt changes fast, and the
 * history is pulled toward that average. All detection state is static, so releaseSnap restarts
 * detection for every instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccelControls : MonoBehaviour {
	public static ScreenOrientation origOri;
	static Vector3 lastAccel;
	/// <summary>
	/// History of emphasized samples, oldest first, capped at maxTreshold-1 = 14 entries.
	/// </summary>
	static List<Vector3> lastAccels = new List<Vector3>();
	static int maxTreshold = 15;
	static int minTreshold = 2;
	static float sensitivity=4.5f;
	static float screenSensitivity=1.0f;
	static int orientationMode = 0;
	public static float sensitivity2=1;
	static int numConsecutiveFrames=0;
	
	float lGyroAng=1000;//inside
	float lAccelAng=1000;//outside
	static int steadyAngFrames = 0;
	static int numComparisonsAng = 0;
	static Vector3 _value;
	public static Vector3 value{
		get{return _value;}
	}
	ScreenOrientation lastOrient;
	Vector2 lastAccelInside;//deprecated
	bool inverted;
	float llAccelAng;
	float llGyroAng;
	static bool screenInverted = false;
	int numZeros;
	void Awake(){
		Sensor.Activate(Sensor.Type.Gravity,Sensor.Delay.Game);		
	}

	void FixedUpdate(){
		Vector3 accel = new Vector3();
		
		// A screen rotation resets detection, so 10 more agreeing frames are needed before rotated
		// gravity is used again.
		if(Screen.orientation!=lastOrient){
			releaseSnap();
			lastOrient = Screen.orientation;
			screenInverted = !screenInverted;//don't trust it
		}
		
		accel = Sensor.gravity;
		accel.Normalize();
		
		if(numConsecutiveFrames<10){
			checkOrientation(accel);
			accel = Input.acceleration;
		}else{
			accel.Normalize ();
			// Applies the quarter-turn count that checkOrientation chose, around the z axis.
			accel = Quaternion.AngleAxis(90*orientationMode,Vector3.forward)*accel;
			if(accel==Vector3.zero){
				numZeros++;
				// After more than 10 consecutive zero gravity readings, each step uses
				// Input.acceleration instead.
				if(numZeros>10){
					accel = Input.acceleration;	
				}
			}else numZeros = 0;
		}
		accel.x*=sensitivity2;
		
		float maxWidth = Master.maxX-Master.minX;
		maxWidth-=1024f;
		maxWidth*=.001f;
		
		Vector3 smoothAccel = new Vector3(accel.x,accel.y,accel.z);
		// Makes stronger tilts grow faster, and wider play areas reduce the gain: with x=0.2 and a
		// 1024-unit width the factor is 4.7 (0.94); at 2048 units maxWidth=1.024 and the factor is
		// 3.676 (0.735).
		smoothAccel.x*=(sensitivity+Mathf.Abs(smoothAccel.x)-maxWidth*screenSensitivity);//emphasize higher accelerations
		smoothAccel.x=Mathf.Clamp(smoothAccel.x,-1.15f,1.15f);//much smaller doesn't allow quick turns (twisting and unwisting)
		
		lastAccels.Add(smoothAccel);
		if(lastAccels.Count > maxTreshold-1) lastAccels.RemoveAt(0);
		
		// Window length falls as tilt changes: with a change of 0.1, 0.1*4.5*13=5.85 truncates to
		// 5, so curAvg=10. A change of about 0.26 or more gives curAvg<=0.
		int curAvg = maxTreshold-(int)(Mathf.Abs(accel.x-lastAccel.x)*sensitivity*(maxTreshold-minTreshold));// change this to see how smooth the accel motion is/ change smooth to smooth normal
		
		lastAccel = new Vector3(accel.x,accel.y,accel.z);//avoid clone okay
		
		accel=Vector3.zero;
		// Walks from the newest entry down. Because Count shrinks with each removal, this keeps
		// the newest curAvg-1 samples: with 14 entries and curAvg 10, 9 are kept. When curAvg<=0
		// the list empties and the value is zero.
		for(int i = lastAccels.Count; i-->0;){
			if(i>(lastAccels.Count-curAvg)){
				accel+=lastAccels[i];
			}else{
				lastAccels.RemoveAt(i);//remove from back
			}
		}
		
		// The x!=0 test prevents division by zero when the history is empty.
		if(accel.x!=0)accel/=lastAccels.Count;
		
		accel.z=0;accel.y=0;

		for(int i = lastAccels.Count; i-->0;){
			// While the current sample is below 0.98, stored spikes are capped at ±0.98.
			if(Mathf.Abs(smoothAccel.x)<.98f){//don't want to crawl early along the spike of the acceleration
				if(lastAccels[i].x>.98f){
					lastAccels[i]=new Vector3(.98f,0,0);
				}else if(lastAccels[i].x<-.98f){
					lastAccels[i]=new Vector3(-.98f,0,0);
				}
			}
			// Blends each entry 3:1 with the output, so 0.8 with an average of 0.4 becomes 0.7.
			lastAccels[i]=(lastAccels[i]*3+new Vector3(accel.x,accel.y,accel.z))*.25f;
		}

		_value = accel;
		
	}
	
	
	
	void checkInversion(Vector3 accelBase){
		//outside
		Vector3 accel = Input.acceleration;
		
		float newAngle = Mathf.Atan2(accelBase.y,accelBase.x);
		float inAngle = Mathf.Atan2(accel.y,accel.x);
		
		Debug.Log("ang " + Mathf.Abs(newAngle-lGyroAng));
		
		// A jump of more than 0.08 rad restarts the steady count. The initial 1000 values make the
		// first call a jump.
		if(Mathf.Abs(newAngle-lGyroAng)>.08f){
			steadyAngFrames=0;
			llGyroAng=lGyroAng;
			llAccelAng=lAccelAng;
			lGyroAng=newAngle;
			lAccelAng=inAngle;
			Debug.Log("Reset Steady " + numComparisonsAng);
		}else{
			lGyroAng = (lGyroAng+newAngle)*.5f;
			lAccelAng = (lAccelAng+inAngle)*.5f;
			if(steadyAngFrames++==4){
				Debug.Log("Steady Enough " + numComparisonsAng);
				// On the fifth steady frame, the device is counted as inverted if the two angles
				// moved in opposite directions since the last jump.
				bool newInv = !((lAccelAng>llAccelAng)==(lGyroAng>llGyroAng));
				if(newInv==inverted){
					numComparisonsAng++;
				}else{
					numComparisonsAng=0;
				}
				inverted = newInv;
			}
		}
	}
	
	public static void releaseSnap(){
		numConsecutiveFrames=0;
		steadyAngFrames=0;
		numComparisonsAng=0;
		orientationMode=0;
		screenInverted = false;
	}
	
	void checkOrientation(Vector3 accel){
		Quaternion quat = Quaternion.AngleAxis(90,Vector3.forward);
		Vector3 accelBase = Input.acceleration;
		float[] diffVectors = new float[4];//4 modes
		diffVectors[0] = (accel-accelBase).magnitude;//android orientation mode 0 vs editor/accelerometer
		accel = quat*accel;
		diffVectors[1] = (accel-accelBase).magnitude;
		accel = quat*accel;
		diffVectors[2] = (accel-accelBase).magnitude;
		accel = quat*accel;
		diffVectors[3] = (accel-accelBase).magnitude;
		
		
		int i = diffVectors.Length;
		
		int smallest=-1;
		float cursmallest = 100000;
		float csmallest2 = 10000;
		
		// Tracks both the best and the second-best distance, such as [0.02,1.4,1.99,1.4], which
		// gives mode 0 with a margin of 1.38.
		while(i-->0){
			if(diffVectors[i]<cursmallest){
				csmallest2=cursmallest;
				cursmallest=diffVectors[i];
				smallest=i;
			}else if(diffVectors[i]<csmallest2){
				csmallest2=diffVectors[i];
			}
		}
		
		float smallDiff = Mathf.Abs(cursmallest-csmallest2);
		
		// Ambiguous frames, with a margin of 0.01 or less, leave the count unchanged, but the mode
		// is still updated.
		if(smallest==orientationMode && smallDiff>.01f){
			numConsecutiveFrames++;
		}else if(smallDiff>.01f){
			numConsecutiveFrames = 0;
		}
		orientationMode = smallest;
	}
}
