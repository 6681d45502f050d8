/*
 * Boot script that measures the screen's aspect ratio, plays the matching full-screen intro movie,
 * and runs a chain of delayed steps through PuppetMaster.WaitToDo: start, then start1, which loads
 * the UI scene additively and starts Master, then start2, which destroys this boot camera.
 */
using UnityEngine;
using System.Collections;

public class StubScript : MonoBehaviour {

	public GameObject cam;
	public GameObject splashScreen;
	int numFrames = 30;

	void Start () {
		AccelControls.origOri = Screen.orientation;
		Camera c = cam.GetComponent<Camera> ();
		Vector3 prevPos = c.transform.position;
		// The camera is moved to the origin for the measurement and put back afterwards.
		c.transform.position = new Vector3 (0f, 0f, 0f);
		float cbl = c.ScreenToWorldPoint (new Vector3 (0f, 0f, 0f)).x;
		float cbr = c.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0f)).x;
		// Ratio of the view's world width to its height: 1136x640 gives about 1.78, 1024x768 about
		// 1.33 and 960x640 exactly 1.5, which the thresholds below separate.
		float camR = (cbr - cbl)/(c.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0f)).y - c.ScreenToWorldPoint (new Vector3 (0f, 0f, 0f)).y);
		c.transform.position = prevPos;

		PuppetMaster.WaitToDo(start, 1, ActiveState.Generic);
		// 1136x640
		if (camR > 1.56) {
			Handheld.PlayFullScreenMovie ("new_jb_intro(1136_640).mp4", Color.black, FullScreenMovieControlMode.Hidden);
		}
		// 1024x768
		else if (camR < 1.44) {
			Handheld.PlayFullScreenMovie ("new_jb_intro(1024_768).mp4", Color.black, FullScreenMovieControlMode.Hidden);
		}
		// 960x640
		else {
			Handheld.PlayFullScreenMovie ("new_jb_intro(960_640).mp4", Color.black, FullScreenMovieControlMode.Hidden);
		}
	}

	IEnumerator MyMethod() {
		yield return waitForNumFrames(10);
	}

	/// <summary>
	/// Sets numFrames to p minus one and reports whether that reached zero.
	/// </summary>
	bool waitForNumFrames(int p){
		numFrames = --p;
		return p == 0;
	}

	void start(){
		GameObject.Find ("Clipped Sprite0").transform.Translate (0f, 0f, 30f);
		PuppetMaster.WaitToDo(start1, 1, ActiveState.Generic);
	}
	
	void start1(){
		Application.LoadLevelAdditive("UI");
		splashScreen.SetActive(true);
		splashScreen.SetActive(false);
		PuppetMaster.WaitToDo(start2, 10, ActiveState.Generic);
		// start2, scheduled above, does not use splashScreen, so clearing it here does not affect
		// it.
		splashScreen = null;
		Master.start (true);
	}
	
	void start2(){
		GameObject.Find ("Clipped Sprite0").transform.Translate (0f, 0f, 30f);
		Destroy (cam);
	}

}
