/*
 * Holds one timed level event: LevelEventMonitor fires it when travelled distance nears time, and
 * type chooses the action.
 */
using UnityEngine;

public class LevelEvent {
	public const string CHANGE_STEP = "changeStep";
	public const string CHANGE_FILLER_SPAWN = "changeFillerSpawn";
	public const string SPAWN_SPECIAL = "spawnSpecial";
	public const string MESSAGE = "message";
	public string type;
	public int select;
	public int time;
	/// <summary>
	/// The defaults make a door event; a select of -1 tells execute to advance one step instead of
	/// jumping to a given step.
	/// </summary>
	public LevelEvent(int time, string type = "door", int select = -1,bool waitEndOfBulk = false) {
		this.type = type;
		this.select = select;
		this.time = time;
		this.waitEndOfBulk = waitEndOfBulk;
	}
	public bool waitEndOfBulk;
}
