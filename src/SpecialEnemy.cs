using UnityEngine;

/// <summary>
/// A king of a special wave. When the wave's last king is gone (killed or off screen) the wave
/// ends: spawnSpecialFinish. A king that comes apart (the Tryoshka: 1, then 2, 4 and 8 smaller
/// ones, 15 kills in all) leaves two kings of the next size when killed, one on each side out of the
/// strike's reach, each hopping up and falling back in where it was struck.
/// </summary>
public class SpecialEnemy : BasicEnemy {
	public static int numSpecial;
	public static int numSpecialKilled;
	public static int lastKillToGoodies;
	public string splitInto = string.Empty;

	public override void init2() {
		base.init2();
		numSpecial++;
	}

	protected override void remove(bool killed) {
		Vector3 at = transform.position;
		base.remove(killed);
		if (killed) {
			numSpecialKilled++;
			if (splitInto != string.Empty) {
				split(at, -1);
				split(at, 1);
			}
		}
		if (--numSpecial == 0 && GameMaster.helper.isSpawningSpecial) {
			GameMaster.caller.Call("spawnSpecialFinish");
		}
	}

	void split(Vector3 at, int side) {
		GameObject half = Pooled.instantiate("enemies/monsters/" + splitInto);
		half.transform.position = at + new Vector3(100 * side, 0, 0);
		BasicEnemy e = half.GetComponent<BasicEnemy>();
		e.vY = 12;
		// Back at this height after 2 vY / gravity frames, 100 nearer the middle.
		e.vX = -100 * side * e.gravity / (2 * e.vY);
		e.init2();
	}
}
