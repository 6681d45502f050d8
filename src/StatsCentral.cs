using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class StatsCentral : MonoBehaviour {

	public static StatsCentral instance;
	public static bool canSave = true;
	public bool willReset;


	public void init(){
		instance=this;
		DontDestroyOnLoad(this.gameObject);
		transform.position=new Vector3(100f,0f,0f);
		
	}
	
	/// <summary>
	/// Forces the save slot name to "default". With willReset set, the current stats are saved over
	/// the stored ones before reading. With saving off or no stored data, the component defaults
	/// stay as they are.
	/// </summary>
	public static void load(){
		
		LevelSerializer.PlayerName="default";
		
		if(instance.willReset)save();
		if(canSave && PlayerPrefs.HasKey(LevelSerializer.PlayerName)){
			string data=PlayerPrefs.GetString(LevelSerializer.PlayerName);
			JSONLevelSerializer.LoadObjectTree(data,instance.onComplete);
		}
		
		// Runs on every path, even when loading is asynchronous or skipped.
		instance.updateStats();//quite a few need this to initialize stats

	}
	
	public static void save(){
		if(canSave){
		GameStats g = instance.GetComponent<GameStats>();
		// Clears mainStats only while the tree is serialized and puts it back right after, so the
		// saved data doesn't hold that reference.
		g.mainStats=null;
		string soup=JSONLevelSerializer.SaveObjectTree(instance.gameObject);
		PlayerPrefs.SetString(LevelSerializer.PlayerName,soup);//sometimes you need this because Unity can't seem to write to any kind of player data file without saving
		g.mainStats=instance.GetComponent<MainCharStatsVO>();
		// The disk write is deferred 2 units under the key "saveGame".
		PuppetMaster.WaitToDo(PlayerPrefs.Save,2,"saveGame",ActiveState.Generic);//always saving the stats in the case they change screens or crash
		}
	}

	/// <summary>
	/// Copies the settings out, replaces every listed stats component with a fresh one, then writes
	/// the settings back into the new Master.stats.
	/// </summary>
	public static void reset(){//save everything that is saved as part of settings, abstract them here when we have more
		
		bool unlocked = Master.stats.unlockedGame;
		float camRatio = Master.stats.camRatio;
		Language lang = Master.stats.language;
		float sfx = Master.stats.sfxPercent;
		float vol = Master.stats.bgmPercent;

		List<string> statsTypes = instance.GetComponent<PrefabIdentifier>().Components;
		foreach(string s in statsTypes){
			Radical.RemoveComponent(instance.gameObject,System.Type.GetType(s));
			instance.gameObject.AddComponent(s);
		}
		
		// The old MainCharStatsVO was just removed, so this reference must be updated.
		GameMaster.mainStats=instance.GetComponent<MainCharStatsVO>();
		instance.updateStats();
		
		Master.stats.unlockedGame=unlocked;
		Master.stats.camRatio=camRatio;
		Master.stats.language=lang;
		Master.stats.sfxPercent=sfx;
		Master.stats.bgmPercent=vol;
	}
	
	public static void getStatsForChar(MainChar chr){//puts all changes on main character base from stats
	
		instance.GetComponent<MainCharStatsHandler>().setStats(chr);
	
	}

	private void updateStats(){
		GameStats s = instance.GetComponent<GameStats>();
		s.mainStats=instance.GetComponent<MainCharStatsVO>();
		Master.stats = s;//turning over new leaf
		PuppetMaster.WaitToDo(updateStats2,0,"updateStats",ActiveState.Generic);
	}
	
	private void updateStats2(){
		Master.caller.Call("updateStats");
	}
	
	/// <summary>
	/// Loading builds a new object, so instance moves to its StatsCentral and it is kept across
	/// scenes.
	/// </summary>
	private void onComplete(JSONLevelLoader obj){
		DontDestroyOnLoad(obj.Last);
		instance = obj.Last.GetComponent<StatsCentral>();
		instance.updateStats();
	}
}
