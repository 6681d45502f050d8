/*
 * Turns travelled distance into level events. start sorts the events by time, resets the shared
 * counters and subscribes to the two floor-exit messages. After that, checkEvents fires each event
 * whose time falls inside a look-ahead window. Door events place a cage ahead of the player and
 * may schedule a rocket, and step events swap the groups of both spawners. In infinite mode the
 * list is ignored and doors come at ever-wider gaps; numDoors, raised on each exit, drives
 * friction and gap growth.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelEventMonitor {
	private List<LevelEvent> events;
	public int currentStep;
	private GameHelper helper;
	private float frictionWithDoor = 0.07f;

	public static int numDoors;
	/// <summary>
	/// This is static so that simulateDoorsUpTo can replay the live schedule; start resets it to
	/// 10000.
	/// </summary>
	private static int nextInfDoor = 10000;

	public LevelEventMonitor() {

	}

	/// <summary>
	/// start must run before checkEvents because it sets helper. A null list keeps the previous
	/// events. In finite mode the first door height is the time of the sorted event at index
	/// lastFloor.
	/// </summary>
	internal void start(List<LevelEvent> list) {
		nextInfDoor = 10000;
		currentStep = 0;
		numDoors = 0;
		if (list != null) {
			list.Sort(compare);
			events = list;
		}
		helper = GameMaster.helper;
		checkFriction();
		if (Global.infiniteMode) {
			helper.nextDoorHeight = nextInfDoor;
		} else {
			helper.nextDoorHeight = events[Master.stats.lastFloor].time;
		}
		GameMaster.caller.Listen("exitFloorSimple",changeZone);
		GameMaster.caller.Listen("exitFloorCutscene",changeZone2);
	}
	private int compare(LevelEvent x, LevelEvent y) {
		return x.time - y.time;
	}
	/// <summary>
	/// In finite mode friction is base * (1 + 0.07 * numDoors), so 3 doors give 1.21x. Infinite
	/// mode counts ten extra doors, so it starts at 1.7x.
	/// </summary>
	public void checkFriction() {
		if (!Global.infiniteMode) {
			helper.friction = MainChar.instance.myStats.friction * (frictionWithDoor * numDoors + 1);
		} else {
			helper.friction = MainChar.instance.myStats.friction * (frictionWithDoor * (numDoors + 10) + 1);
		}
	}
	/// <summary>
	/// Door events use a look-ahead of globalSpeed * 1.1 and other types use 10. The recursion then
	/// rechecks the new head, so every event due in one call fires, in time order.
	/// </summary>
	internal void checkEvents(float currentDist) {		
		if (Global.infiniteMode) {
			checkEventInfinite(currentDist);
		} else if (events != null && events.Count > 0) {
			LevelEvent evnt = events[0];
			float lookAhead = currentDist;
			if (evnt.type == "door") {
				lookAhead += helper.globalSpeed * 1.1f;
			} else {
				lookAhead += 10;
			}
			if (evnt.time <= lookAhead) {
				processEvent(evnt, currentDist);
				events.RemoveAt(0);
				checkEvents(currentDist);
			}
		}
	}

	private void checkEventInfinite(float currentDist) {
		float lookAhead = currentDist + helper.globalSpeed * 1.1f;
		// At most one door is placed per call, and the next position is computed at once from the
		// current numDoors.
		if (nextInfDoor <= lookAhead) {
			processEvent(new LevelEvent(nextInfDoor), currentDist);
			nextInfDoor = setNextInfDoor(nextInfDoor, numDoors);
		}
	}

	private void processEvent(LevelEvent evnt, float currentDist) {
		execute(evnt, currentDist);
	}
	private void execute(LevelEvent evnt, float currentDist) {
		if (evnt.type == "enterBoss" || evnt.type == "changeStep") {
			// A select of -1 moves to the next step; any other value jumps to that index in both
			// step lists.
			if (evnt.select == -1) {
				currentStep++;
			} else {
				currentStep = evnt.select;
			}
			helper.fillerSpawner.changeSpawns(helper.currentLevel.steps[currentStep]);
			helper.dangerSpawner.changeSpawns(helper.currentLevel.stepsThreatening[currentStep]);
			if (evnt.type == "enterBoss") {
				GameMaster.caller.Call("stopLava");
				UnloadableSprite.unloadCollection("monsterLv1");
				UnloadableSprite.unloadCollection("monsterLv2");
				UnloadableSprite.unloadCollection("monsterLv3");
				UnloadableSprite.unloadCollection("monsterLv4");
				PuppetMaster.WaitToDo(GameMaster.helper.encounterBoss,1,ActiveState.Generic);				
			}
		} else if (evnt.type == "door" && !MainChar.instance.isDead) {
			if (Global.infiniteMode) {
				spawnFloor(evnt, currentDist, false, false);
				return;
			}
			if (Global.infiniteMode) {
				spawnFloor(evnt, currentDist, false, false);
			} else {
				// Doors before Master.stats.lastFloor are placed broken, and the door at numDoors
				// 10 is the last, metal cage.
				spawnFloor(evnt, currentDist, (numDoors < Master.stats.lastFloor),(numDoors == 10));
			}
		}
		
	}	

	private void spawnFloor(LevelEvent evnt, float currentDist, bool isBroken,bool isConcrete) {
		GameObject door;
		if (isConcrete) {
			door = Pooled.instantiate("cageMetal");
		} else {
			door = Pooled.instantiate("cage");
		}
		Vector3 pos = new Vector3();
		float space = evnt.time - currentDist;
		// The remaining distance is scaled by 65 with a floor of 1230. For example, 10 units gives
		// 650, which is raised to 1230, and 30 units gives 1950.
		pos.y = space * 65; 
		if (pos.y < 1230) {
			pos.y = 1230;
		}
		
		pos.x = -171.5187f;
		door.transform.position = pos;
		Cage co = door.GetComponent<Cage>();
		co.isBroken = isBroken;
		co.isLast = isConcrete;
		co.isLocked = isConcrete && !Master.stats.finishedMissions;
		co.init2();
		if (!isBroken) {
			// Broken cages get no rocket. Otherwise the rocket waits a tenth of the remaining
			// distance, capped at 60, so 250 units give a wait of 25.
			if (space > 600) {
				space = 600;
			}
			PuppetMaster.WaitToDo(spawnRocket, (int)(space * .1f), ActiveState.Play);
		}
	}

	private void spawnRocket() {
		// The prefab number is the rocket stat plus one, so a stat of 0 loads "MainChar/rocket1".
		GameObject rocket = Pooled.instantiate("MainChar/rocket" + (MainChar.instance.myStats.rocket + 1));
		rocket.GetComponent<Rocket>().getPlayerForFloor();
		MainChar.instance.prepareToReceiveRocket();
	}


	
	public void changeZone() {
		// Friction is not recomputed while helper.inPower is set.
		numDoors++;
		if (!helper.inPower) {
			checkFriction();
		}
	}
	private void releaseMemory() {
		if (!Global.infiniteMode) { 
			switch (numDoors) {
				case 1:
					break;
				case 3:
					releaseMonster("basicLv1");
					break;
				case 4:
					releaseMonster("spikeBallLv1");
					break;
				case 5:
					releaseMonster("shooterLv1");
					PuppetMaster.WaitToDo(() => {
						releaseMonster("flyingLv1");
					}, 1, ActiveState.Generic);
					break;
				case 6:
					releaseMonster("sideShooterLv1");
					PuppetMaster.WaitToDo(() => {
						releaseMonster("flyingLv1");
					}, 1, ActiveState.Generic);
					PuppetMaster.WaitToDo(() => {
						releaseMonster("flyingSpikeLv1");
					}, 2, ActiveState.Generic);
					break;
				case 7:
					releaseMonster("spikeballLv2");
					PuppetMaster.WaitToDo(() => {
						releaseMonster("snakeLv1");
					}, 1, ActiveState.Generic);
					PuppetMaster.WaitToDo(() => {
						releaseMonster("flyingLv2");
					}, 2, ActiveState.Generic);
					break;
				case 8:
					releaseMonster("basicLv3");
					PuppetMaster.WaitToDo(() => {
						releaseMonster("flyingSpikeLv2");
					}, 1, ActiveState.Generic);
					break;
				case 9:
					releaseMonster("flyingLv3");
					PuppetMaster.WaitToDo(() => {
						releaseMonster("skeletonLv1");
					}, 1, ActiveState.Generic);
					PuppetMaster.WaitToDo(() => {
						releaseMonster("wizardLv1");
					}, 2, ActiveState.Generic);
					PuppetMaster.WaitToDo(() => {
						releaseMonster("sideShooterLv2");
					}, 3, ActiveState.Generic);
					break;
				case 10:
					releaseMonster("basicLv4");
					PuppetMaster.WaitToDo(() => {
						releaseMonster("flyingLv6");
					}, 1, ActiveState.Generic);
					break;
			}
			PuppetMaster.WaitToDo(() => {
				Resources.UnloadUnusedAssets();
			}, 8, ActiveState.Generic);
		}
	}
	private void releaseMonster(string p) {
		Pooled.releaseType("enemies/monsters/" + p);
		Pooled.releaseType("enemies/particles/" + p);
	}
	


	/// <summary>
	/// In infinite mode this reads nextInfDoor, which checkEventInfinite advances as soon as it
	/// places a door. In finite mode one or no remaining events gives -1; otherwise it gives the
	/// head event's time, never lower than the current value.
	/// </summary>
	private void changeZone2() {
		helper.changeMaxHeight(numDoors);
		if (Global.infiniteMode) {
			helper.nextDoorHeight = nextInfDoor;
			GameMaster.helper.distMeter.addDoorAndMaxDistance(nextInfDoor);
		} else {
			if (events.Count > 1) {
				helper.nextDoorHeight = Mathf.Max(events[0].time, helper.nextDoorHeight);
			} else {
				helper.nextDoorHeight = -1;
			}
		}
	}



	/// <summary>
	/// Gaps grow by 5000 per door. Starting from 10000, numDoors 0 gives 25000, and numDoors 1 then
	/// gives 45000.
	/// </summary>
	private static int setNextInfDoor(int nextInfDoor, int numDoors) {
		return nextInfDoor + (15000 + 5000 * numDoors);
	}

	static System.Action bv;
	/// <summary>
	/// Replays the schedule from the live nextInfDoor with a local count starting at 0, returning
	/// each door up to p plus the first one past it. For example, with p = 30000 it returns 10000,
	/// 25000 and 45000.
	/// </summary>
	internal static float[] simulateDoorsUpTo(int p) {
		List<float> ls = new List<float>();
		int nextInfDoor = LevelEventMonitor.nextInfDoor;
		int numDoors = 0;
		while (nextInfDoor <= p) {
			ls.Add(nextInfDoor);
			nextInfDoor = LevelEventMonitor.setNextInfDoor(nextInfDoor, numDoors++);
		}
		ls.Add(nextInfDoor);
		return ls.ToArray();
	}
}
