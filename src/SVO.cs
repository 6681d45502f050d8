/*
 * Describes one enemy spawn in text form. It holds a delay range, the candidate enemy names, and
 * keyword or "min-max" strings for position, speed, angle and direction. TimelineSpawner resolves
 * each string through its switches or through getRandomFromString, and it fills in delay itself.
 */
using UnityEngine;

public class SVO {
	public const string RANDOM = "random";

	public const string STRAIGHT = "straight";

	public const string ALMOST_NULL_ANGLE = "almostNullAngle";

	public const string VERY_LIGHT_ANGLE = "verylightAngle";

	public const string LIGHT_ANGLE = "lightAngle";

	public const string ANGLE = "angle";

	public const string HEAVY_ANGLE = "heavyAngle";

	public const string OUTWARD = "outward";

	public const string INWARD = "inward";

	public const string SIDES = "sides";

	public const string CORNERS = "corners";

	public const string BOTTOM = "bottom";

	public const string BOTTOM_SIDES = "bottomSides";

	public const string CENTER = "center";

	public const string LEFT = "left";

	public const string RIGHT = "right";

	public const string OVER = "over";

	public const string HIGH = "high";

	public const string MID = "mid";

	public const string LOW = "low";

	public const string SOLOW = "solow";

	public const string AUTO = "auto";

	public const string AVER = "aver";

	public SVO(string delay, string[] classToSpawn, string spawnX = "bottom", string jumpSpeed = "high", string jumpAngle = "angle",
		string jumpDirection = "random", string fixedSide = "", string spawnY = "auto"
		) {
		this.jumpSpeed = jumpSpeed;
		this.classToSpawn = classToSpawn;
		this.jumpAngle = jumpAngle;
		this.delayBase = delay;
		this.spawnX = spawnX;
		this.spawnY = spawnY;
		this.fixedSide = fixedSide;
		this.jumpDirection = jumpDirection;
	}
	/// <summary>
	/// One name is picked uniformly per spawn and loaded from "enemies/monsters/".
	/// </summary>
	public string[] classToSpawn;
	public string jumpSpeed;

	public string spawnX;

	public string spawnY;

	/// <summary>
	/// The constructor leaves this unset. goOnNextBulk overwrites it on every draw of the wave,
	/// using delayBase scaled by 1.33.
	/// </summary>
	public int delay;

	public string delayBase;

	public string fixedSide;

	public string jumpAngle;

	public string jumpDirection;
}
