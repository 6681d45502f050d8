using UnityEngine;

/// <summary>
/// The meter swings from 0 to 100% and back in two seconds until a touch throws the character.
/// A throw at the top of the meter (above 95%) is a perfect launch; any other breaks a streak of them.
/// </summary>
public class LaunchMeter : Page {
	float percent;
	int frames;

	public void beginLaunching() {
		frames = 0;
		PuppetMaster.SetUpdate(swing, "launchMeter");
	}

	public override void hide(bool instant = false) {
		PuppetMaster.SetUpdate(null, "launchMeter");
		base.hide(instant);
	}

	void swing() {
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
			PuppetMaster.SetUpdate(null, "launchMeter");
			if (percent > 0.95f) {
				MissionMaster.trigger("perfectLaunch");
			} else {
				MissionMaster.reset("failPerfectLaunch");
			}
			GameMaster.helper.launch(percent);
			return;
		}
		float t = frames++ % 120 / 60f;
		percent = t > 1 ? 2 - t : t;
		GetComponentInChildren<Bar>().curVal = percent;
	}
}
