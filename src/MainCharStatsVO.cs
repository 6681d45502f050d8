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
	/// Fraction of the speed lost each update.
	/// </summary>
	public float friction = 0.001f;
}
