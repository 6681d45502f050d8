/*
 * Holds static gameplay state and drives pause, resume and death by setting
 * PuppetMaster.gameState. init must run first: it stores the stats, creates the Caller, finds the
 * Shaker and gameplayCam objects, and defers init2, which builds the GameHelper, registers the
 * pause-key poll and announces "ready". The canPause setter adds or removes that poll under the
 * key "updateForPause"; died and endGameplay remove it. endGameplay does nothing while helper is
 * null. ActiveEvent carries an ActiveState to event handlers.
 */
using UnityEngine;
using System;

public class ActiveEvent : EventArgs {
	public ActiveState state;
	public ActiveEvent(ActiveState state) {
		this.state=state;
	}
}

public static class GameMaster {
	public static GameHelper helper;
	private static Caller _caller;
	public static Caller caller{
		// Created on first access, so the property is also usable after endGameplay nulls it.
		get{if(_caller==null){
				_caller=new Caller();
			}
			return _caller;}
	}
	private static Initializer initializer;
	public static Camera cam;
	public static MainCharStatsVO mainStats;
	public static GameStats gameStats;
	public static bool ready;
	public static Shaker camShaker;

	public static void init(Initializer initializer,MainCharStatsVO mainStats){
		
		GameMaster.mainStats=mainStats;
		GameMaster.initializer=initializer;
		if(_caller==null)_caller = new Caller();
		camShaker = GameObject.Find("Shaker").GetComponent<Shaker>();
		Puppet.SetCaller(ActiveState.Play,caller);
		
		cam = GameObject.Find("gameplayCam").GetComponent<Camera>();
		
		PuppetMaster.WaitToDo(init2,0,"waitInit",ActiveState.Generic);
		ready=true;
	}

	public static float centerX;
	static bool lastPressedPause;
	static void update(){
		// Acts only on the first frame the button is down. onResume also sets the flag, so the
		// button must be released before it can pause again.
		if(Input.GetButtonDown("pause")){
			if(!lastPressedPause){
				if(PuppetMaster.gameState!=ActiveState.Interface)TogglePause();
			}
			lastPressedPause=true;
		}else{
			lastPressedPause=false;
		}

	}
	
	public static void TogglePause(){
		// Only ever pauses; resuming goes through resumeAsked.
		if(canPause && PuppetMaster.gameState!=ActiveState.Pause)pauseAsked();
	}

	public static bool paused{get{return PuppetMaster.gameState==ActiveState.Pause;}}
	
	private static void init2(){
		caller.Call("initialized");
		helper = new GameHelper(initializer);
		helper.init();
		PuppetMaster.SetUpdate(update,"updateForPause",ActiveState.Generic);

		resume();
		
		caller.Call("ready");
		
		// Registered after the first resume(), so that initial "resumeGame" call does not reach
		// onResume.
		caller.Listen("resumeGame",onResume);
		
		Resources.UnloadUnusedAssets();
		
	}
	
	static void onResume(){
		lastPressedPause = true;
	}
	
	public static void diedNotEnoughWhite(){
		died();
	}
	
	public static void died(){
		compileGameStats();
		FPI.instance.showDied();
		// Stops pause-key polling after death.
		PuppetMaster.SetUpdate(null,"updateForPause",ActiveState.Generic);
		pause();
	}
	
	static void compileGameStats(){
		FPI.beginGameGold=Master.stats.golds;
		FPI.runDistance=(int)helper.currentDist;
		FPI.goldGiven=helper.goldGiven;
		FPI.goldGiven2=helper.goldGiven2;
		// Sums in float and then truncates: 100 gold, 250.7 distance, 10 and 5 gives 365.
		FPI.endGameGold=(int)(Master.stats.golds+helper.currentDist+helper.goldGiven+helper.goldGiven2);
		FPI.lastLastFloor=Master.stats.lastFloor;
		FPI.lastFloor=Mathf.Max(LevelEventMonitor.numDoors,Master.stats.lastFloor);
	}

	public static void endGameplay(bool forMenu=false){
		if(helper!=null){
			helper.destroy();
			helper=null;
			caller.Destroy();
			// A later access to caller then builds a fresh Caller.
			_caller=null;
			PuppetMaster.gameState=ActiveState.Interface;
			PuppetMaster.SetUpdate(null,"updateForPause",ActiveState.Generic);
			PuppetMaster.CleanMode(ActiveState.Play);
			Pooled.clearPool();
			if(forMenu)Master.startScene("dummy");
		}
	}
	
	public static void pauseAsked(){
		if(canPause){
		pause();
			FPI.instance.onPause();
		}
	}
	
	/// <summary>
	/// Only changes state; pauseAsked also notifies FPI.
	/// </summary>
	public static void pause(){//level hasn't been lost yet, just paused
		PuppetMaster.gameState=ActiveState.Pause;
	}
	
	public static ActiveState gameState{
		get{return PuppetMaster.gameState;}
		set{PuppetMaster.gameState=value;}
	}
	
	public static ActiveState playState{
		get{return PuppetMaster.playState;}
		set{PuppetMaster.playState=value;}
	}

	private static bool _canPause=true;
	public static void resumeAsked(){
		if(canPause){
			FPI.instance.onResume();
			resume();
		}
	}
	
	public static void resume(){
		caller.Call("resumeGame");
		// playState holds the mode to return to.
		gameState=playState;
	}

	public static bool canPause{
		get{return _canPause;}
		set{if(value) PuppetMaster.SetUpdate(update,"updateForPause",ActiveState.Generic);
			else PuppetMaster.SetUpdate(null,"updateForPause",ActiveState.Generic);
			_canPause=value;}
	}
}
