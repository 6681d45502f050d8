/*
 * Spawns enemies from weighted groups of waves, one wave at a time. scanSpawns assigns ticket
 * ranges to the groups, and getBulk draws a group based on level progress and then a random wave
 * inside it. goOnNextBulk rolls each entry's delay and sorts the wave. update counts ticks from
 * the start of the wave, and spawn turns the due entry's strings into position and velocity.
 * checkNewSpawn then advances to the next entry, draws a new wave, or stops an independent
 * spawner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class TimelineSpawner {

	public string tag = "normal";

	/// <summary>
	/// An important spawner never waits for dangerous enemies to clear, never sends finishedWave
	/// and never calls fillerSpawn. In infinite mode its delays are shortened per door.
	/// </summary>
	public bool isImportantSpawner = true;

	public bool canSpawn = true;
	private float spawnWidth = 1024;
	private List<BC> spawns;
	private float spawnTotalChances;
	private List<SVO> currentBulkToSpawn;
	private int bulkLength;
	private int currentSpawnIndex;
	private int totalTimeInBulk;
	private SVO currentSpawnToSpawn;
	private int spawnDelay;
	private string phase;
	private float minX;
	private float maxX;
	public float centerX;
	private float halfSpawnWidth;
	private float windowSpawnRatio;
	public void init(List<BC> spawns) {
		minX = Master.minX-50;
		maxX = Master.maxX+50;
		centerX = (minX + maxX) * .5f;
		GameMaster.centerX = centerX;
		halfSpawnWidth = spawnWidth * .5f;
		windowSpawnRatio = spawnWidth / windowSpawnRatio;
		inited = true;
		this.spawns = spawns;
		scanSpawns();
		PuppetMaster.SetUpdate(update, "updateSpawn" + tag, ActiveState.Play);
		goOnNextBulk();
		GameMaster.caller.Listen("dieBegin", () => {
			canSpawn = false;
		});
	}
	/// <summary>
	/// Lays the weights end to end with a one-ticket gap, so 100 and 50 give the ranges 0..100 and
	/// 101..151 and a total of 152. With at most one group the draw is unnecessary and the method
	/// returns early.
	/// </summary>
	private void scanSpawns() {
		int spawnIndex = -1;
		int ticket = 0;
		if (spawns.Count <= 1) {
			return;
		}
		while (++spawnIndex < spawns.Count) {
			BC spawn = spawns[spawnIndex];
			spawn.minTicket = ticket;
			ticket += spawn.curChances;
			spawn.maxTicket = ticket;
			spawn.curChances = spawn.chances;
			ticket += 1;
		}
		spawnTotalChances = ticket;
	}


	public void goOnNextBulk() {
		if (spawns.Count == 0) {
			stopSpawning();
			return;
		}
		currentBulkToSpawn = getBulk();
		int bulkCount = currentBulkToSpawn.Count;
		int i = bulkCount;
		while (i-- > 0) {
			// Delays are rerolled on every draw and written into the shared SVO objects. "0-60"
			// yields 0..59, which scales to at most 78 ticks.
			currentBulkToSpawn[i].delay = (int)(getRandomFromString(currentBulkToSpawn[i].delayBase) * 1.33f);
		}
		currentBulkToSpawn.Sort(compare);
		bulkLength = bulkCount;
		currentSpawnIndex = 0;
		totalTimeInBulk = 0;
		currentSpawnToSpawn = currentBulkToSpawn[currentSpawnIndex];
		spawnDelay = currentSpawnToSpawn.delay;
		phase = "delay";
	}
	public void resetSpawning(int timeToAdd = -20) {
		PuppetMaster.SetUpdate(update, "updateSpawn" + tag, ActiveState.Play);
		scanSpawns();
		goOnNextBulk();
		// This is set after goOnNextBulk, which zeroes it; the default -20 delays the whole wave
		// by 20 ticks.
		totalTimeInBulk = timeToAdd;
	}

	private int compare(SVO x, SVO y) {
		return x.delay - y.delay;
	}

	private List<SVO> getBulk() {
		BC spawn = null;
		if (spawns.Count == 1) {
			spawn = spawns[0];
		} else {
			float levelPercent = GameMaster.helper.levelPercent;
			// The center is levelPercent * total and max is min(center, total), so positive
			// offsets clamp to the center. Half the draws land exactly on the center and the rest
			// up to 50 below it. With a total of 152 and a levelPercent of 0.5, the ticket falls
			// in 26..76.
			int ticket = (int)aimFor(levelPercent * spawnTotalChances, 50,2,0,Mathf.Min(spawnTotalChances*levelPercent, spawnTotalChances));
			int spawnIndex = spawns.Count;
			// The search runs from the last group down; a ticket that matches no range leaves
			// spawns[0].
			while (spawnIndex-- > 0) {
				spawn = spawns[spawnIndex];
				if (ticket >= spawn.minTicket && ticket <= spawn.maxTicket) {
					break;
				}
			}
		}
		int bulkIndex = UnityEngine.Random.Range(0, spawn.arr.Count);
		List<SVO> bulk = spawn.arr[bulkIndex];
		// The chosen group gets a one-ticket range in the next scan, and that scan then restores
		// its chances.
		spawn.curChances = 1;
		return bulk;
	}
	/// <summary>
	/// Offsets the center by randomness times the product of precision uniform draws, with a random
	/// sign, then clamps the result. For example, draws of 0.6 and 0.5 with randomness 50 give an
	/// offset of ±15.
	/// </summary>
	public float aimFor(float center,float randomness,float precision = 3,float min = -100000,float max = 100000) {
		float result = 1;
		while (precision-->0) {
			result *= UnityEngine.Random.value;
		}
		result *= randomness;
		if (UnityEngine.Random.value > 0.5) {
			result *= -1;
		}
		result += center;
		result = Mathf.Clamp(result, min, max);
		return result;
	}
	public void stopSpawning() {
		PuppetMaster.SetUpdate(null, "updateSpawn" + tag, ActiveState.Play);
		GameMaster.caller.CancelListen("enterFloorCutscene",stopSpawning);
	}
	private void update() {
		// A filler spawner waits at the start of each wave while BasicEnemy.numDangerous is 1 or
		// more; once it starts spawning, it continues through the wave.
		if (BasicEnemy.numDangerous < 1 || phase == "spawning" || isImportantSpawner) {
			if (phase != "spawning" && !isImportantSpawner) {
				GameMaster.caller.Call("finishedWave");
			}
			phase = "spawning";
			if (canSpawn) {
				// totalTimeInBulk is not reset between entries, so delays of 10, 50 and 70 fire on
				// ticks 10, 50 and 70. While canSpawn is false the count is frozen.
				if ((++totalTimeInBulk) >= spawnDelay) {
					spawn(currentSpawnToSpawn, false);
				}
			}
		}
	}
	public void spawn(SVO[] spawns) {
		List<List<SVO>> bulks = new List<List<SVO>>();
		bulks.Add(new List<SVO>(spawns));
		List<BC> groups = new List<BC>(new BC[] { new BC(bulks, 100) });
		if (!inited) {
			init(groups);
		} else {
			changeSpawns(groups);
		}
	}
	public void spawn(SVO currentSpawnToSpawn, bool lonely = false) {
		if (isIndependent) {
			this.currentSpawnToSpawn = currentSpawnToSpawn;
			minX = Master.minX - 50;
			maxX = Master.maxX + 50;
		}
		string className = currentSpawnToSpawn.classToSpawn[UnityEngine.Random.Range(0, currentSpawnToSpawn.classToSpawn.Length)];
		GameObject enemyObject = Pooled.instantiate("enemies/monsters/" + className);
		float xToSpawn = getXtoSpawn(currentSpawnToSpawn.spawnX, currentSpawnToSpawn.fixedSide);
		float yToSpawn = getYtoSpawn(currentSpawnToSpawn.spawnY, xToSpawn);
		float angle = getAngleToSpawn(currentSpawnToSpawn.jumpAngle);
		
		
		// Degrees become radians offset by -90 degrees, so an angle of 5 gives -85 degrees, with
		// vX ≈ 0.087 * speed and vY ≈ 0.996 * speed. Edge spawns then turn a further quarter turn:
		// at minX the angle 5 ends at 5 degrees, and at maxX an angle negated to -5 ends at -185
		// degrees.
		angle = (getDirectionToSpawn(angle, currentSpawnToSpawn.jumpDirection, xToSpawn) - 90) / 180 * 3.14159f;
		if (xToSpawn == maxX) {
			angle -= 1.570795f;
		}
		if (xToSpawn == minX) {
			angle += 1.570795f;
		}
		float speed = getSpeedToSpawn(currentSpawnToSpawn.jumpSpeed);
		Vector3 pos = enemyObject.transform.position;
		pos.y = -yToSpawn;
		pos.x = xToSpawn;
		pos.z = -2;

		BasicEnemy enemy = enemyObject.GetComponent<BasicEnemy>();
		enemy.vX = Mathf.Cos(angle) * speed;
		enemy.vY = -Mathf.Sin(angle) * speed;
		enemyObject.transform.position = pos;
		enemy.init2();
		if (! lonely) {
			if (!isImportantSpawner && !isIndependent) {
				enemy.fillerSpawn();
			}
			checkNewSpawn();
		}
	}


	private void checkNewSpawn() {
		if ((++currentSpawnIndex) < bulkLength) {
			currentSpawnToSpawn = currentBulkToSpawn[currentSpawnIndex];
			spawnDelay = currentSpawnToSpawn.delay;
			// With numDoors at 3, an entry due on tick 70 comes on tick 10 instead.
			if (Global.infiniteMode && isImportantSpawner) {
				spawnDelay -= LevelEventMonitor.numDoors*20;
			}
			// A delay of zero or less spawns at once through recursion, so several enemies can
			// appear in one tick.
			if (spawnDelay <= 0) {
				spawn(currentSpawnToSpawn,false);
			}
		} else {
			if (isIndependent) {
				stopSpawning();
			} else {
				scanSpawns();
				goOnNextBulk();
			}
		}
	}

	public float getXtoSpawn(string spawnX,string fixedSide = "") {
		float x;
		bool isRight;
		if (fixedSide.Length > 0) {
			isRight = (fixedSide == "right");
		} else {
			isRight = UnityEngine.Random.value > 0.5;
		}
		if (spawnX == "random") {
			switch (UnityEngine.Random.Range(0, 4)) {
				case 0:
					spawnX = "center";
					break;
				case 1:
					spawnX = "bottom";
					break;
				case 2:
					spawnX = "corners";
					break;
				case 3:
					spawnX = "sides";
					break;
			}
		}
		switch (spawnX) {
			case "center":
				x = UnityEngine.Random.Range(410, 614);
				break;
			case "bottom":
				x = UnityEngine.Random.Range(171, 853);
				break;
			case "bottomSides":
				if (isRight) {
					x = UnityEngine.Random.Range(614, 924);
				} else {
					x = UnityEngine.Random.Range(100, 410);
				}
				break;
			case "corners":
				if (isRight) {
					x = UnityEngine.Random.Range(924, 974);
				} else {
					x = UnityEngine.Random.Range(50, 100);
				}
				break;
			case "sides":
				if (isRight) {
					x = maxX;
				} else {
					x = minX;
				}
				break;
			default:
				x = getRandomFromString(spawnX);
				break;
		}
		if (x != maxX && x != minX) {
			// Design x assumes a 1024-wide field and is shifted by centerX - 512. With centerX at
			// 600, a drawn 120 becomes 208. The side edges are left as they are.
			x = centerX + ((x - halfSpawnWidth) / halfSpawnWidth * halfSpawnWidth);
		}
		return x;
	}
	/// <summary>
	/// The range forms here and in getSpeedToSpawn and getAngleToSpawn parse currentSpawnToSpawn
	/// rather than the argument, so that field must hold the entry being spawned.
	/// </summary>
	public float getYtoSpawn(string spawnY, float spawnX = 0) {
		float y;
		if (spawnY == "auto") {
			if (spawnX == 1187 || spawnX == -35) {
				y = UnityEngine.Random.Range(240, 720);
			} else {
				y = 896;
			}
		} else if (spawnY == "over") {
			y = -48;
		} else if (spawnY == "high") {
			y = UnityEngine.Random.Range(240, 416);
		} else if (spawnY == "mid") {
			y = UnityEngine.Random.Range(400, 576);
		} else if (spawnY == "low") {
			y = UnityEngine.Random.Range(560, 736);
		} else {
			y = getRandomFromString(currentSpawnToSpawn.spawnY);
		}
		return y;
	}
	public float getSpeedToSpawn(string jumpSpeed) {
		float speed;
		switch (jumpSpeed) {
			case "solow":
				speed = UnityEngine.Random.Range(5, 7);
				break;
			case "low":
				speed = UnityEngine.Random.Range(8, 11);
				break;
			case "mid":
				speed = UnityEngine.Random.Range(10, 15);
				break;
			case "high":
				speed = UnityEngine.Random.Range(15, 19);
				break;
			case "over":
				speed = UnityEngine.Random.Range(18, 22);
				break;
			case "aver":
				speed = UnityEngine.Random.Range(16, 28);
				break;
			default:
				speed = getRandomFromString(currentSpawnToSpawn.jumpSpeed);
				break;
		}
		return speed;
	}
	/// <summary>
	/// The angle's sign is mirrored around x = 512. For "random", the angle is kept below 175,
	/// negated above 850, and chosen by coin flip in between; unmatched strings leave it unchanged.
	/// </summary>
	public float getDirectionToSpawn(float realAngle, string direction, float xToSpawn) {
		switch (direction) {
			case "outward":
				if (xToSpawn < 512) {
					realAngle = -realAngle;
				}
				break;
			case "inward":
				if (xToSpawn > 512) {
					realAngle = -realAngle;
				}
				break;
			case "left":
				realAngle = -realAngle;
				break;
			case "right":
				break;
			case "random":
				if (xToSpawn < 175) {
				} else if (xToSpawn > 850) {
					realAngle = -realAngle;
				} else if (UnityEngine.Random.value > 0.5) {
					realAngle = -realAngle;
				}
				break;
		}
		return realAngle;
	}
	private float getAngleToSpawn(string jumpAngle) {
		float angle;
		switch (jumpAngle) {
			case "almostNullAngle":
				angle = UnityEngine.Random.Range(1, 2);
				break;
			case "veryLightAngle":
				angle = UnityEngine.Random.Range(1, 5);
				break;
			case "lightAngle":
				angle = UnityEngine.Random.Range(3, 11);
				break;
			case "angle":
				angle = UnityEngine.Random.Range(10, 25);
				break;
			case "heavyAngle":
				angle = UnityEngine.Random.Range(24, 39);
				break;
			case "random":
				angle = UnityEngine.Random.Range(0, 40);
				break;
			default:
				angle = getRandomFromString(currentSpawnToSpawn.jumpAngle);
				break;
		}
		return angle;
	}
	/// <summary>
	/// Returns an int in [min, max): "120-600" gives 120..599 and "0-0" gives 0. A string without
	/// '-' fails at range[1], and negative bounds cannot be written.
	/// </summary>
	private int getRandomFromString(string str) {
		string[] range = str.Split('-');
		int min = int.Parse(range[0]);
		int max = int.Parse(range[1]);
		return UnityEngine.Random.Range(min, max);
	}
	internal void changeSpawns(List<BC> list) {
		this.spawns = list;
		scanSpawns();
		goOnNextBulk();
	}

	internal void addDoorListener() {
		GameMaster.caller.Listen("enterFloorCutscene", stopSpawning);
	}

	private bool inited;

	public bool isIndependent;
}
