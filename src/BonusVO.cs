using UnityEngine;

/// <summary>
/// A bonus that spawns during the run: first after delay, then every rate, give or take randomness (a fraction).
/// </summary>
[System.Serializable]
public class BonusVO {
	public string name;
	public float delay;
	public float rate;
	public float randomness;

	public BonusVO() {
	}

	public BonusVO(string name, float delay, float rate, float randomness) {
		this.name = name;
		this.delay = delay;
		this.rate = rate;
		this.randomness = randomness;
	}
}
