using UnityEngine;

/// <summary>
/// A floor's cage, scrolling down with the climb (65 world units a unit of distance) until it meets
/// the character: a cage already broken is passed, one the rocket carries the character into breaks,
/// and the locked last cage ends the run at the roof.
/// </summary>
public class Cage : MonoBehaviour {
	public bool isBroken;
	public bool isLast;
	public bool isLocked;

	public void init2() {
		GetComponent<Puppet>().SetUpdate(update);
	}

	void update() {
		transform.Translate(0, -GameMaster.helper.globalSpeed * 0.0075f * 65, 0);
		if (transform.position.y > MainChar.instance.transform.position.y) {
			return;
		}
		GetComponent<Pooled>().pool();
		if (MainChar.instance.isDead) {
			return;
		}
		if (!isLocked) {
			GameMaster.caller.Call("exitFloorSimple");
			GameMaster.caller.Call("exitFloorCutscene");
		} else if (Master.stats.roofShown) {
			GameMaster.died();
		} else {
			Master.stats.roofShown = true;
			GameMaster.pause();
			FPI.instance.showRoof();
		}
	}
}
