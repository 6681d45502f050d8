using UnityEngine;

/// <summary>
/// Fires spawnBonus for each kind of bonus the stats hold: first after its delay, then every rate
/// give or take randomness (a fraction of the rate), counting two a frame of play only while it may spawn
/// (at luck 6 gold is due every 10 s, so an infinite run can bring the 35 items of m_item_5).
/// </summary>
public static class BonusSpawner {
	public static Caller caller;
	public static bool canSpawn;
	static BonusVO[] _spawnArray;
	static float[] waits;

	public static BonusVO[] spawnArray {
		get { return _spawnArray; }
		set {
			_spawnArray = value;
			waits = new float[value.Length];
			for (int i = 0; i < value.Length; i++) {
				waits[i] = value[i].delay;
			}
			PuppetMaster.SetUpdate(update, "bonusSpawner");
		}
	}

	public static void setSpawnRate(string name, float rate, float randomness) {
		foreach (BonusVO b in spawnArray) {
			if (b.name == name) {
				b.rate = rate;
				b.randomness = randomness;
			}
		}
	}

	static void update() {
		if (!canSpawn) {
			return;
		}
		for (int i = 0; i < waits.Length; i++) {
			if ((waits[i] -= 2) <= 0) {
				BonusVO b = _spawnArray[i];
				waits[i] = b.rate * (1 + b.randomness * (Random.value * 2 - 1));
				caller.Call("spawnBonus", b.name);
			}
		}
	}
}
