using UnityEngine;

/// <summary>
/// The boss rises from below toward the character; each time they meet, the character's strike
/// takes one of its hit points and knocks it back down. The last one defeats it, and the story's
/// ending follows. Dodged, it rises out of the view and comes back from below.
/// </summary>
public class BossBase : MonoBehaviour, ICollidable {
	public int hp = 10;
	public float riseSpeed = 10;
	public float knockBack = 400;

	public void init2() {
		SoundPackagesPackage.loadBossMusic();
		AudioController.PlayMusic("Boss");
		GetComponent<Puppet>().SetUpdate(rise);
	}

	void rise() {
		transform.Translate(0, riseSpeed, 0);
		if (GameMaster.cam.WorldToScreenPoint(transform.position).y > GameMaster.cam.pixelHeight + 200) {
			transform.Translate(0, -GameMaster.cam.pixelHeight - 1100, 0);
		}
	}

	public void enterCollision(GameObject other, string layer, Bounds bounds) {
		if (!other.GetComponent<MainChar>()) {
			return;
		}
		transform.Translate(0, -knockBack, 0);
		if (--hp > 0) {
			return;
		}
		GetComponent<Pooled>().pool();
		Global.finishedBoss = true;
		FPI.instance.killedBoss = true;
		MissionMaster.trigger("killedBoss");
		Master.caller.Call("BossKilled");
		FPI.instance.showEndingCinematic();
	}
}
