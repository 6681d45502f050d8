/*
 * Holds the player profile on a component: progress flags, best distances and gold, death counts,
 * audio and input settings, the kings list and the bonus spawn list. Gold is exposed through a
 * capped property.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStats : MonoBehaviour {

	public int lastFloor;
	public int bestDistanceNormal;
	public int bestDistanceInfinite;
	public int bestGoldNormal;
	public int bestGoldInfinite;
	public int bestTime;
	public bool alreadyPlayed;
	public bool potionTab;

	public float camRatio = 0.98f;

	//member vars
	public MainCharStatsVO mainStats;

	//these are the serialized vars
	[SerializeField]
	int _golds;
	public bool finishedMissions;
	public bool finishedStory;
	public bool finishedAllMissions;
	public bool roofShown;
	public bool tutoShown;
	
	
	public bool unlockedGame, unlockedGame2;
	
	[SerializeField]
	public List<BonusVO> bonusSpawns = new List<BonusVO>();
	
	
	public bool showArrows = false;
	
	public int numdied;
	public int numdiedInfinite;

	public List<int> kingsToChoose = new List<int>();

	public float sfxPercent = 1;
	public float bgmPercent = 1;

	public Language language = Language.undefined;

	public float sensitivity = 1;

	public int golds{
		get{
			return _golds;	
		}
		set{
			// Each set caps gold at 500000 and raises "updateGold" on Master.caller, even when the
			// value is unchanged.
			if (value > 500000) {
				value = 500000;
			}
			_golds = value;
			Master.caller.Call("updateGold");
		}
	}
}
