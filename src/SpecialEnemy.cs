using UnityEngine;

/// <summary>
/// A king of a special wave. When the wave's last king is gone (killed or off screen) the wave
/// ends: spawnSpecialFinish.
/// </summary>
public class SpecialEnemy : BasicEnemy {
	public static int numSpecial;
	public static int numSpecialKilled;
	public static int lastKillToGoodies;

	public override void init2() {
		base.init2();
		numSpecial++;
	}

	protected override void remove(bool killed) {
		base.remove(killed);
		if (killed) {
			numSpecialKilled++;
		}
		if (--numSpecial == 0 && GameMaster.helper.isSpawningSpecial) {
			GameMaster.caller.Call("spawnSpecialFinish");
		}
	}
}
