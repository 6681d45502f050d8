using UnityEngine;

/// <summary>
/// The character's upgrade levels, saved with the stats.
/// </summary>
public class MainCharStatsVO : MonoBehaviour {
	public int armor;
	public int sword;
	public int boots;
	public int rocket;
	public int bonus;
	public int extraction;
	public int oil;
	public int luck;
	public int potion;
	public int bomb;
	public int hornMin;
	public int hornMax;
	public int hearts = 1;
	/// <summary>
	/// Fraction of the speed lost each update: 0.001, less 10% of it an oil level.
	/// </summary>
	public float friction {
		get { return 0.001f * (1 - 0.1f * oil); }
	}
}
