using UnityEngine;

public class FPSCounter : MonoBehaviour {
	tk2dTextMesh display;
	float accum   = 0; // FPS accumulated over the interval
	int   frames  = 0; // Frames drawn over the interval
	float timeleft; // Left time for current interval
	float updateInterval = 0.5F;
	
	// Use this for initialization
	void Start () {
		display = GetComponent<tk2dTextMesh>();
		timeleft = updateInterval;
	}
	
	// Update is called once per frame
	void Update () {
		timeleft -= Time.deltaTime;
		// Averages the per-frame rate, scaled by timeScale, and shows it every half second. Frames
		// of 0.0167 s read about 60.00.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if(timeleft <= 0.0)
		{
			display.text=(accum/frames).ToString("f2");
			display.Commit();
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
