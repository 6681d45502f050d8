using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Works through one wave at a time, one entry after another in order of delay; a finished wave
/// moves on to the next.
/// </summary>
public class TimelineSpawner {

	public string tag = "normal";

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
		// Divides by the field itself while it is still unset, and the result is never read here.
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
	private void scanSpawns() {
		int spawnIndex = -1;
		int ticket;
		ticket = 0;
		// A single group is always picked directly, so it needs no tickets.
		if (spawns.Count <= 1) {
			return;
		}
		while (++spawnIndex < spawns.Count) {
			BC spawn = spawns[spawnIndex];
			spawn.minTicket = ticket;
			// Tickets come from curChances, and curChances is then restored, so a group picked
			// last time (set to 1) gets a narrow range only once.
			ticket += spawn.curChances;
			spawn.maxTicket = ticket;
			spawn.curChances = spawn.chances;
			// The +1 step between groups leaves integer gaps; a roll that lands in a gap goes to
			// group 0.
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
		int cBTER;
		int cBTL = currentBulkToSpawn.Count;
		cBTER = cBTL;
		while (cBTER-- > 0) {
			currentBulkToSpawn[cBTER].delay = (int)(getRandomFromString(currentBulkToSpawn[cBTER].delayBase) * 1.33f);
		}
		currentBulkToSpawn.Sort(new Comparison<SVO>(compare));
		bulkLength = cBTL;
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
			float spawn2 = GameMaster.helper.levelPercent;
			// The roll stays near levelPercent times the total ticket count: squaring a random
			// value keeps most rolls close, and the spread is at most 50.
			int spawnp = (int)aimFor(spawn2 * spawnTotalChances, 50,2,0,Mathf.Min(spawnTotalChances*spawn2, spawnTotalChances));
			int spawnInx = spawns.Count;
			while (spawnInx-- > 0) {
				spawn = spawns[spawnInx];
				if (spawnp >= spawn.minTicket && spawnp <= spawn.maxTicket) {
					break;
				}
			}
		}
		int cBq;
		cBq = UnityEngine.Random.Range(0, spawn.arr.Count);
		List<SVO> cBw;
		cBw = spawn.arr[cBq];
		// Cuts this group's next ticket range down to 1, which makes the same group unlikely to be
		// picked twice in a row.
		spawn.curChances = 1;
		return cBw;
	}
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
		// A filler spawner waits until no dangerous enemy is alive; once it reaches spawning it
		// stays there and fires finishedWave only once.
		if (BasicEnemy.numDangerous < 1 || phase == "spawning" || isImportantSpawner) {
			if (phase != "spawning" && !isImportantSpawner) {
				GameMaster.caller.Call("finishedWave");
			}
			phase = "spawning";
			if (canSpawn) {
				// totalTimeInBulk is never reset between spawns, so each delay counts from the
				// start of the wave.
				if ((++totalTimeInBulk) >= spawnDelay) {
					spawn(currentSpawnToSpawn, false);
				}
			}
		}
	}
	public void spawn(SVO[] spawns) {
		List<List<SVO>> lsp = new List<List<SVO>>();
		lsp.Add(new List<SVO>(spawns));
		List<BC> spawnp = new List<BC>(new BC[] { new BC(lsp, 100) });
		if (!inited) {
			init(spawnp);
		} else {
			changeSpawns(spawnp);
		}
	}
	public void spawn(SVO currentSpawnToSpawn, bool lonely = false) {
		if (isIndependent) {
			this.currentSpawnToSpawn = currentSpawnToSpawn;
			minX = Master.minX - 50;
			maxX = Master.maxX + 50;
		}
		string feOg = currentSpawnToSpawn.classToSpawn[UnityEngine.Random.Range(0, currentSpawnToSpawn.classToSpawn.Length)];
		UnityEngine.GameObject ped;
		ped = Pooled.instantiate("enemies/monsters/" + feOg);
		float ssXtS;
		ssXtS = getXtoSpawn(currentSpawnToSpawn.spawnX, currentSpawnToSpawn.fixedSide);
		float ssYtS;
		ssYtS = getYtoSpawn(currentSpawnToSpawn.spawnY, ssXtS);
		float ssJA = getAngleToSpawn(currentSpawnToSpawn.jumpAngle);
		
		
		// The angle is in degrees off vertical; taking away 90 and converting to radians turns 0
		// degrees into straight up, where sin gives -1 and vY is speed.
		ssJA = (getDirectionToSpawn(ssJA, currentSpawnToSpawn.jumpDirection, ssXtS) - 90) / 180 * 3.14159f;
		// Enemies at the side edges are turned a further quarter turn inward.
		if (ssXtS == maxX) {
			ssJA -= 1.570795f;
		}
		if (ssXtS == minX) {
			ssJA += 1.570795f;
		}
		float ssJS;
		ssJS = getSpeedToSpawn(currentSpawnToSpawn.jumpSpeed);
		UnityEngine.Vector3 ep;
		ep = ped.transform.position;
		ep.y = -ssYtS;
		ep.x = ssXtS;
		ep.z = -2;

		BasicEnemy sftpccBR;
		sftpccBR = ped.GetComponent<BasicEnemy>();
		sftpccBR.vX = UnityEngine.Mathf.Cos(ssJA) * ssJS;
		sftpccBR.vY = -UnityEngine.Mathf.Sin(ssJA) * ssJS;
		ped.transform.position = ep;
		sftpccBR.init2();
		if (! lonely) {
			if (!isImportantSpawner && !isIndependent) {
				sftpccBR.fillerSpawn();
			}
			checkNewSpawn();
		}
	}


	private void checkNewSpawn() {
		if ((++currentSpawnIndex) < bulkLength) {
			currentSpawnToSpawn = currentBulkToSpawn[currentSpawnIndex];
			spawnDelay = currentSpawnToSpawn.delay;
			if (Global.infiniteMode && isImportantSpawner) {
				// In infinite mode each door passed makes the important spawner's entries come 20
				// ticks earlier.
				spawnDelay -= LevelEventMonitor.numDoors*20;
			}
			// A delay of zero or less spawns now and recurses, so entries whose delays have run
			// out all go out in the same tick.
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
		float fFY;
		bool isR;
		if (fixedSide.Length > 0) {
			isR = (fixedSide == "right");
		} else {
			isR = UnityEngine.Random.value > 0.5;
		}
		if (spawnX == "random") {
			int fFYTOSXEp;
			fFYTOSXEp = UnityEngine.Random.Range(0, 4);
			switch (fFYTOSXEp) {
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
		// Presets are given in a 0-1024 frame, and the line after the switch moves them to be
		// centred on centerX; the side edges skip that move.
		switch (spawnX) {
			case "center":
				fFY = UnityEngine.Random.Range(410, 614);
				break;
			case "bottom":
				fFY = UnityEngine.Random.Range(171, 853);
				break;
			case "bottomSides":
				if (isR) {
					fFY = UnityEngine.Random.Range(614, 924);
				} else {
					fFY = UnityEngine.Random.Range(100, 410);
				}
				break;
			case "corners":
				if (isR) {
					fFY = UnityEngine.Random.Range(924, 974);
				} else {
					fFY = UnityEngine.Random.Range(50, 100);
				}
				break;
			case "sides":
				if (isR) {
					fFY = maxX;
				} else {
					fFY = minX;
				}
				break;
			default:
				fFY = getRandomFromString(spawnX);
				break;
		}
		if (fFY != maxX && fFY != minX) {
			fFY = centerX + ((fFY - halfSpawnWidth) / halfSpawnWidth * halfSpawnWidth);
		}
		return fFY;
	}
	public float getYtoSpawn(string spawnY, float spawnX = 0) {
		float fFYTOSY;
		if (spawnY == "auto") {
			// These are raw numbers, not minX or maxX, so they only match when the edges happen to
			// equal them.
			if (spawnX == 1187 || spawnX == -35) {
				fFYTOSY = UnityEngine.Random.Range(240, 720);
			} else {
				fFYTOSY = 896;
			}
		} else if (spawnY == "over") {
			fFYTOSY = -48;
		} else if (spawnY == "high") {
			fFYTOSY = UnityEngine.Random.Range(240, 416);
		} else if (spawnY == "mid") {
			fFYTOSY = UnityEngine.Random.Range(400, 576);
		} else if (spawnY == "low") {
			fFYTOSY = UnityEngine.Random.Range(560, 736);
		} else {
			fFYTOSY = getRandomFromString(currentSpawnToSpawn.spawnY);
		}
		return fFYTOSY;
	}
	public float getSpeedToSpawn(string jumpSpeed) {
		float gSTS;
		switch (jumpSpeed) {
			case "solow":
				gSTS = UnityEngine.Random.Range(5, 7);
				break;
			case "low":
				gSTS = UnityEngine.Random.Range(8, 11);
				break;
			case "mid":
				gSTS = UnityEngine.Random.Range(10, 15);
				break;
			case "high":
				gSTS = UnityEngine.Random.Range(15, 19);
				break;
			case "over":
				gSTS = UnityEngine.Random.Range(18, 22);
				break;
			case "aver":
				gSTS = UnityEngine.Random.Range(16, 28);
				break;
			default:
				gSTS = getRandomFromString(currentSpawnToSpawn.jumpSpeed);
				break;
		}
		return gSTS;
	}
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
		float gATS;
		switch (jumpAngle) {
			case "almostNullAngle":
				gATS = UnityEngine.Random.Range(1, 2);
				break;
			case "veryLightAngle":
				gATS = UnityEngine.Random.Range(1, 5);
				break;
			case "lightAngle":
				gATS = UnityEngine.Random.Range(3, 11);
				break;
			case "angle":
				gATS = UnityEngine.Random.Range(10, 25);
				break;
			case "heavyAngle":
				gATS = UnityEngine.Random.Range(24, 39);
				break;
			case "random":
				gATS = UnityEngine.Random.Range(0, 40);
				break;
			default:
				gATS = getRandomFromString(currentSpawnToSpawn.jumpAngle);
				break;
		}
		return gATS;
	}
	private int getRandomFromString(string str) {
		string[] rFSSplit;
		rFSSplit = str.Split('-');
		int rFSMin;
		rFSMin = int.Parse(rFSSplit[0]);
		int rFSMax;
		rFSMax = int.Parse(rFSSplit[1]);
		// Integer Range leaves out the max, so "0-60" yields 0 to 59 and "0-0" always gives 0.
		return UnityEngine.Random.Range(rFSMin, rFSMax);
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
