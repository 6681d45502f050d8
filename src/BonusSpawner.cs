using UnityEngine;

public static class BonusSpawner {
	public static Caller caller;
	public static bool canSpawn;
	public static BonusVO[] spawnArray;

	public static void setSpawnRate(string name, float rate, float randomness) {
		foreach (BonusVO b in spawnArray) {
			if (b.name == name) {
				b.rate = rate;
				b.randomness = randomness;
			}
		}
	}
}
