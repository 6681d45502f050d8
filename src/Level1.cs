using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Normal campaign: ten cages, the locked metal cage, then the boss right behind it (no floor 11 can
/// be saved). doors ends with the boss height so that doors[lastFloor] exists for every floor
/// reached. A door fires 1.1 times the speed ahead, so each gap (500, then 300 more a floor) stays
/// wider than that at the speeds a climb reaches, and each cage is passed before the next is placed.
/// A single step of waves; the boss event selects it again.
/// </summary>
public class Level1:BasicLevel {
	protected override void setTimeline() {
		int[] heights = new int[]{500,1300,2400,3800,5500,7500,9800,12400,15300,18500,22000};
		int bossHeight = 22020;
		doors = new float[heights.Length + 1];
		events = new List<LevelEvent>();
		for (int i = 0; i < heights.Length; i++) {
			doors[i] = heights[i];
			events.Add(new LevelEvent(heights[i]));
		}
		doors[heights.Length] = bossHeight;
		events.Add(new LevelEvent(bossHeight, "enterBoss", 0));
		var fillerGroups = new List<BC>();
		var threateningGroups = new List<BC>();
		var waves = new List<List<SVO>>() {
			new List<SVO>() {
				new SVO("0-60",new string[]{"basicLv1"},"120-600","aver","lightAngle"),
				new SVO("30-90",new string[]{"basicLv1"},"120-600","aver","lightAngle"),
				new SVO("60-120",new string[]{"basicLv1"},"120-600","aver","lightAngle")
			},
			new List<SVO>() {
				new SVO("0-60",new string[]{"flyingLv1"},"sides","6-9","1-10","inward","","150-300"),
				new SVO("40-100",new string[]{"basicLv1"},"120-600","aver","lightAngle")
			},
			new List<SVO>() {
				new SVO("0-60",new string[]{"basicLv1"},"120-600","aver","lightAngle"),
				new SVO("40-100",new string[]{"flyingLv1"},"sides","6-9","1-10","inward","left","150-300"),
				new SVO("80-140",new string[]{"flyingLv1"},"sides","6-9","1-10","inward","right","150-300")
			}
		};
		fillerGroups.Add(new BC(waves, 100));
		waves = new List<List<SVO>>() {
			new List<SVO>() {
				new SVO("30-60",new string[]{"spikeBallLv1"},"120-600","aver","lightAngle")
			},
			new List<SVO>() {
				new SVO("101-135",new string[]{"shooterLv1"},"120-600","18-20","veryLightAngle")
			},
			new List<SVO>() {
				new SVO("101-135",new string[]{"flyingSpikeLv1"},"120-600","aver","lightAngle")
			},
			new List<SVO>() {
				new SVO("113-154",new string[]{"sideShooterLv1"},"corners","20-30","almostNullAngle","random","","auto")
			},
			new List<SVO>() {
				new SVO("135-190",new string[]{"snakeLv1"},"sides","low","lightAngle","random","","245-345")
			}
		};
		threateningGroups.Add(new BC(waves, 100));
		steps = new List<List<BC>>() { fillerGroups };
		stepsThreatening = new List<List<BC>>() { threateningGroups };
		totalTime = bossHeight;
	}
}
