/*
 * Builds the spawn timeline for an endless level. setTimeline turns on infinite mode and fills the
 * inherited steps and stepsThreatening with one step each. The filler step has seven three-enemy
 * waves that mix ground and side-flying enemies. The threatening step has eight one-enemy waves,
 * one for each tougher enemy kind.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level2:BasicLevel {
	public Level2()
		: base() {

	}
	protected override void setTimeline() {
		// LevelEventMonitor and TimelineSpawner branch on this flag. Doors then follow a generated
		// schedule, and the threatening spawner's delays shrink by 20 ticks for each door passed.
		Global.infiniteMode = true;
		 var fillerGroups = new List<BC>();
		 var threateningGroups = new List<BC>();
		var waves = new List<List<SVO>>()
		{
			new List<SVO>() {
				// SVO arguments in order are delay, enemy names, spawnX, jumpSpeed, jumpAngle,
				// jumpDirection, fixedSide and spawnY. Here x is drawn from 120..599 and shifted
				// by centerX - 512, speed from 16..27, the angle is 3..10 degrees, the direction
				// is random and y is "auto". The flying entries instead start on a side edge, use
				// the literal ranges 6-9 for speed and 1-10 for angle, move inward and start at a
				// height of 150..299.
				new SVO("0-60",new string[]{"basicLvX"},"120-600","aver","lightAngle"),
				new SVO("30-90",new string[]{"basicLvX"},"120-600","aver","lightAngle"),
				new SVO("0-60",new string[]{"basicLvX"},"120-600","aver","lightAngle")
			},
			new List<SVO>() {
				new SVO("0-60",new string[]{"flyingLvX"},"sides","6-9","1-10","inward","","150-300"),
				new SVO("30-90",new string[]{"basicLvX"},"120-600","aver","lightAngle"),
				new SVO("60-120",new string[]{"basicLvX"},"120-600","aver","lightAngle")
			},
			new List<SVO>() {
				new SVO("0-60",new string[]{"basicLvX"},"120-600","aver","lightAngle"),
				new SVO("30-90",new string[]{"flyingLvX"},"sides","6-9","1-10","inward","","150-300"),
				new SVO("60-120",new string[]{"basicLvX"},"120-600","aver","lightAngle")
			},
			new List<SVO>() {
				new SVO("0-60",new string[]{"basicLvX"},"120-600","aver","lightAngle"),
				new SVO("30-90",new string[]{"basicLvX"},"120-600","aver","lightAngle"),
				new SVO("60-120",new string[]{"flyingLvX"},"sides","6-9","1-10","inward","","150-300")
			},
			new List<SVO>() {
				new SVO("0-60",new string[]{"flyingLvX"},"sides","6-9","1-10","inward","right","150-300"),
				new SVO("30-90",new string[]{"flyingLvX"},"sides","6-9","1-10","inward","left","150-300"),
				new SVO("60-120",new string[]{"basicLvX"},"120-600","aver","lightAngle")
			},
			new List<SVO>() {
				new SVO("0-60",new string[]{"flyingLvX"},"sides","6-9","1-10","inward","right","150-300"),
				new SVO("30-90",new string[]{"basicLvX"},"120-600","aver","lightAngle"),
				new SVO("60-120",new string[]{"flyingLvX"},"sides","6-9","1-10","inward","left","150-300")
			},
			new List<SVO>() {
				new SVO("0-60",new string[]{"basicLvX"},"120-600","aver","lightAngle"),
				new SVO("30-90",new string[]{"flyingLvX"},"sides","6-9","1-10","inward","right","150-300"),
				new SVO("60-120",new string[]{"flyingLvX"},"sides","6-9","1-10","inward","left","150-300")
			}
		};
		// This is the only group in its list, so TimelineSpawner skips the ticket draw and picks
		// one of the seven waves uniformly.
		fillerGroups.Add(new BC(waves, 100));
		waves = new List<List<SVO>>() {
			new List<SVO>() {
				new SVO("30-60",new string[]{"spikeBallLvX"},"120-600","aver","lightAngle")
			}
		};
		waves.Add(new List<SVO>() {
				new SVO("101-135",new string[]{"shooterLvX"},"120-600","18-20","veryLightAngle")
		});
		waves.Add(new List<SVO>() {
			new SVO("135-190",new string[]{"snakeLvX"},"sides","low","lightAngle","random","","245-345"),
		});
		waves.Add(new List<SVO>() {
				new SVO("101-135",new string[]{"skeletonLvX"},"120-600","over","lightAngle")
		});
		waves.Add(new List<SVO>() {
				new SVO("101-135",new string[]{"flyingSpikeLvX"},"120-600","aver","lightAngle")
		});
		waves.Add(new List<SVO>() {
			new SVO("113-154",new string[]{"sideShooterLvX"},"corners","20-30","almostNullAngle","random","","auto")
		});
		waves.Add(new List<SVO>() {
			new SVO("101-135",new string[]{"followShooterLvX"},"sides","low","lightAngle","random","","355-475")
		});
		// A speed range of "0-0" makes getRandomFromString return 0, so this enemy starts with no
		// velocity.
		waves.Add(new List<SVO>() {
			new SVO("135-190",new string[]{"wizardLvX"},"120-600","0-0","lightAngle","inwards")
		});
		threateningGroups.Add(new BC(waves, 100));
		// Each list holds a single step at index 0, which is the step that LevelEventMonitor.start
		// selects.
		steps = new List<List<BC>>() { fillerGroups };
		stepsThreatening = new List<List<BC>>() { threateningGroups };
		totalTime = 10000;	
	}
}
