/*
 * Runs one gameplay session. init looks up the HUD meters, creates the timeline spawners and
 * registers listeners on GameMaster.caller. The "initializeGameplay" event then sets up music,
 * mission locking and the distance meter, and registers updateDist as the per-frame update. launch
 * starts the run, and the first "exitFloorCutscene" raises "beginMainGameplay", which starts
 * spawning and registers update; update recomputes lava speed, applies friction and advances
 * distance and the clock. Speed lives in globalSpeed, whose setter also feeds the speed meter and
 * the display-speed offsets, while floor cutscenes, special waves and bosses stop and resume
 * spawning through the listeners.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using System.Xml.Serialization;
using System.Collections.Generic;

public class GameHelper {
	int _points;
	public int points{
		get{
			return _points;	
		}
		set{
			_points = value;	
		}
		
	}
	internal TimelineSpawner dangerSpawner;
	internal TimelineSpawner fillerSpawner;
	public int elapsedTime = 0;
	public BasicLevel currentLevel;
	private float _levelPercent;
	public BG background;
	public float currentDist;
	public float currentDistWhereIFell = 0;
	/// <summary>
	/// Lava ramp values indexed by the speed-upgrade level in calcPotSpdConst; a larger entry makes
	/// lava speed climb faster once realTime passes 1350 in update.
	/// </summary>
	int[] targetSpeedTime = new int[]{45,55,70,90,115,145,180,220,265,315};
	int currentTargetSpeedTime;
	private LevelEventMonitor monitor;
	public bool isInMainGameplay = false;
	/// <summary>
	/// Static flags set by makeSpawnBonus from "spawnBonus" events; nothing in this class clears
	/// them.
	/// </summary>
	public static bool spawnAPotion;
	public static bool spawnAHorn;
	public static bool spawnGold;
	public static bool spawnBomb;
	
	public GameHelper(Initializer initializer) {
		GameMaster.canPause = false;
		currentLevel = initializer.levelScript;
		UI.getPage("launcher").hide(true);
	}
	
	/// <summary>
	/// Must run before anything sets globalSpeed, because the setter reads speedMeter, which is
	/// assigned here.
	/// </summary>
	public void init() {
		UnloadableSprite.loadCollection("floor");
		Global.finishedBoss = false;
		//get actual middle x
		float middleX = (Master.minX + Master.maxX) * 0.5f;
		// The enemy centering band is 1024 units wide around the middle, e.g. minX 0 and maxX 1024
		// give 0 to 1024.
		BasicEnemy.centerMaxX = middleX + 512f;
		BasicEnemy.centerMinX = middleX - 512f;
		BasicEnemy.layer = GameObject.Find("Monsters").GetComponent<OrdereredLayer>();
		// The HUD pages are switched on only long enough for GameObject.Find, which skips inactive
		// objects, to reach Speed and distanceMeter, then hidden again.
		UI.getPage("hud1").gameObject.SetActive(true);
		UI.getPage("hud2").gameObject.SetActive(true);
		speedMeter = GameObject.Find("Speed").GetComponent<SpeedMeter>();
		distMeter = GameObject.Find("distanceMeter").GetComponent<DistanceLine>();
		UI.getPage("hud1").gameObject.SetActive(false);
		UI.getPage("hud2").gameObject.SetActive(false);
		bgColor = GameObject.Find("bgColor").GetComponent<tk2dSprite>();
		
		// 750 is also the threshold at which the globalSpeed setter fires "ceiling".
		speedMeter.maxSpeed = 750;
		speedMeter.curSpeed = 0;
		

		background = GameObject.Find("bgContainer").GetComponent<BG>();
		background.setBG("1");
		background.setColor(new Color(0.356f,0.478f,0.8f,1));
		


		
		BasicEnemy.numDangerous = 0;
		SpecialEnemy.numSpecial = 0;
		isInMainGameplay = false;
		points = 0;
		calcPotSpdConst();


		fillerSpawner = new TimelineSpawner();
		fillerSpawner.tag = "filler";
		fillerSpawner.isImportantSpawner = false;
		elapsedTime = 0;



		dangerSpawner = new TimelineSpawner();


		BasicEnemy.lifeUpHasSpawned = false;

		BasicProjectile.minX = Master.minX;
		BasicProjectile.maxX = Master.maxX;

		GameMaster.caller.Listen("beginMainGameplay",beginMainGameplay);
		GameMaster.caller.Listen("initializeGameplay",onInitializeGameplay0);


		BaseParticle.particleCam = GameObject.Find("gameplayCam").GetComponent<Camera>();
		goldGiven = goldGiven2 = 0;
		comboBoostProgress = 0;
		inBoss = false;

		GameMaster.caller.Listen("enterFloorCutscene",onFloor);
		GameMaster.caller.Listen("exitFloorCutscene",onExitFloor);
		GameMaster.caller.Listen("spawnBonus",makeSpawnBonus);
		GameMaster.caller.Listen("spawnSpecialFinish",finishSpawnSpecial);
		GameMaster.caller.Listen("spawnSpecial",onSpawnSpecial);
		GameMaster.caller.Listen("dieBegin",onDieBegin);


		Shadow.lavaPercent = 0;
		Shadow.opacity = 0;

		BonusSpawner.caller = GameMaster.caller;

		Pooled.preload("cage");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("Sparkle");
		Pooled.preload("BombExplosion");
		GameObject sillyEnemy = Pooled.preload("enemies/monsters/basicLv1");
		// ShadowCaster.visible reads the shadow that ShadowCaster creates in Start, so hiding the
		// preloaded enemy's shadow is deferred with WaitToDo instead of done at once.
		PuppetMaster.WaitToDo(()=>{
			sillyEnemy.GetComponent<ShadowCaster>().visible = false;
		},1);
		
		// If missions are still loading, initMissions runs on MissionMaster's "Initialized" event
		// and removes that listener itself.
		if (MissionMaster.ready) {
			initMissions();
		}else {
			MissionMaster.caller.Listen("Initialized",initMissions);
		}
		
	}
	
	void initMissions() {
		MissionVO gold = MissionMaster.getMissionByGroup("gold");
		// A gold mission with no reset trigger copies its current advancement into advParam1.
		if (gold != null && gold.resetTrigger == string.Empty) {
			gold.advParam1 = gold.advancement;
		}
		
		MissionMaster.caller.CancelListen("Initialized",initMissions);
		if (Master.stats.finishedStory && MissionMaster.noMissionEnabled) {
			MissionMaster.unlock("infinite");
		}
		MissionMaster.verifyMissions();
	}
	
	void onInitializeGameplay0() {
		// Defers the real setup by one WaitToDo step.
		PuppetMaster.WaitToDo(onInitializeGameplay);	
	}
	
	void onInitializeGameplay(){
		UnloadableSprite.loadCollection("monsterLv1");
		UnloadableSprite.loadCollection("monsterLv2");
		UnloadableSprite.loadCollection("monsterLv3");
		UnloadableSprite.loadCollection("monsterLv4");
		UnloadableSprite.loadCollection("floor");
		
		// Bonus spawn rates are configured only when the saved stats carry a bonusSpawns list.
		if (Master.stats.bonusSpawns != null) {
			startBonus();
		}
		
		SoundPackagesPackage.loadUIMusic();
		AudioController.PlayMusic("Shop");
		AudioController.SetCategoryVolume("Music",0.7f,0.3f);
		doors = currentLevel.doors;
		
		PuppetMaster.WaitToDo(FPI.instance.showMissionsToDo,20,ActiveState.Play);
		GameMaster.gameState = GameMaster.playState;
		PuppetMaster.SetUpdate(updateDist,"helperMainUpdate");
		LaunchMeter lm = UI.getPage("launcher") as LaunchMeter;
		lm.show(false,false);
		PuppetMaster.WaitToDo(lm.beginLaunching,20,"waitLaunch");


		// Infinite mode starts lava at 15 instead of 6, the same base values update uses for each
		// mode.
		if (Global.infiniteMode) {
			lavaSpeed = 15f;
			Master.stats.showArrows = false;
			Flurry.addParam("num_died",Master.stats.numdiedInfinite.ToString());
		}else {
			lavaSpeed = 6f;
			Flurry.addParam("num_died",Master.stats.numdied.ToString());
		}
		string strLog = Global.infiniteMode ? "beginGameInfinite":"beginGame";
		Flurry.logEvent(strLog,true);
		// Mission progress stays open in infinite mode or before the story missions are done, and
		// is always locked once every mission is finished.
		if ((Global.infiniteMode || !Master.stats.finishedMissions) && !Master.stats.finishedAllMissions) {
			MissionMaster.progressLocked = false;
		}
		else {
			MissionMaster.progressLocked = true;
		}

		// The run clock is shown only when mission progress is locked and the story is finished.
		timeEnabled = MissionMaster.progressLocked && Master.stats.finishedStory;
		monitor = new LevelEventMonitor();
		monitor.start(currentLevel.events);
		// In infinite mode the doors are simulated up to the best infinite distance and the meter
		// starts at the last of them; in story mode Master.stats.lastFloor must be a valid index
		// into the level's doors.
		if (Global.infiniteMode) {
			doors = LevelEventMonitor.simulateDoorsUpTo(Master.stats.bestDistanceInfinite);
			distMeter.start(doors[doors.Length - 1],0,Master.stats.bestDistanceInfinite,doors,-1);
		}else {
			distMeter.start(doors[Master.stats.lastFloor],0,Master.stats.bestDistanceNormal,doors,doors[doors.Length-1]);
		}
	}
	private void onDieBegin() {
		UI.hideGroup("hud");
		UI.getPage("time").hide();
		GameMaster.canPause = false;
		Flurry.endTimedEvent("playInfinite");
		Flurry.endTimedEvent("play");
	}

	private void updateDist() {
		// Distance grows by 0.75% of globalSpeed per call, e.g. speed 200 adds 1.5, and the
		// monitor then checks level events against the new distance.
		float distAdded = globalSpeed * 0.0075f;
		currentDist += distAdded;
		distMeter.update();
		monitor.checkEvents(currentDist);
	}


	public int combo {
		get {
			return _combo;
		}
		set {
			_combo = value;
		}
	}
	private int _combo;
	public bool dashed;

	/// <summary>
	/// A kill by a bomb counts for that bomb's tally (bombKill2). A strike counts as a kill without a dash until the
	/// run's first dash; one within a second of the last (comboBoostProgress) carries the combo on: its second strike
	/// makes a combo, and each strike after the first speeds the climb by 2, and 1 more a bonus level, every unit of
	/// that bonus a speedBonusGenerated. The bonus does not grow with the combo, so a long one (a horn's wave) keeps
	/// the climb within the story's door spacing.
	/// </summary>
	public void onKill(string trigger) {
		if (trigger == "bombKill") {
			MissionMaster.trigger("bombKill2");
		} else if (trigger == "swordKill") {
			if (!dashed) {
				MissionMaster.trigger("noDashKill");
			}
			// update lowers comboBoostProgress by 1/60 per call, so after 60 calls without a
			// strike the next one restarts the combo at 1.
			combo = comboBoostProgress > 0 ? combo + 1 : 1;
			comboBoostProgress = 1;
			if (combo == 2) {
				MissionMaster.trigger("combo");
			}
			// Example: with a bonus upgrade of 3, every strike from the second on adds 5 to
			// globalSpeed and triggers speedBonusGenerated 5 times; a first strike adds nothing.
			int bonus = combo > 1 ? 2 + GameMaster.mainStats.bonus : 0;
			globalSpeed += bonus;
			for (int i = 0; i < bonus; i++) {
				MissionMaster.trigger("speedBonusGenerated");
			}
		}
	}
	private float _globalSpeed;
	public float globalSpeed{
		get{
			return _globalSpeed;	
		}
		set{
			// Negative values clamp to 0 before the delta is taken, so setting -10 from 30 counts
			// as a drop of 30.
			if (value < 0) {
				value = 0;
			}
			float currentAdd = value - _globalSpeed;
			// A rise pushes Lava.addedDisplaySpeed down by three times its size: going from 100 to
			// 105 takes 15 off it and adds 5 to addedDisplaySpeed.
			if (currentAdd > 0) {
				Lava.addedDisplaySpeed -= currentAdd * 3;
			}

			// Reaching the top of the speed meter hits the ceiling.
			if (value >= speedMeter.maxSpeed && _globalSpeed < speedMeter.maxSpeed) {
				// Fires only when crossing up from below maxSpeed, not on every set at or above
				// it.
				MissionMaster.trigger("ceiling");
			}
			_globalSpeed = value;
			speedMeter.curSpeed = value;
			// Drops count at one fifth: going from 100 to 90 adds -2 to addedDisplaySpeed.
			if (currentAdd < 0) {
				currentAdd *= 0.2f;
			}
			addedDisplaySpeed += currentAdd;
		}
	}
	public float lavaSpeed = 0;
	
	public int realTime;
	
	float maxGameplayTime;
	public bool inBoss;
	bool inEvent;
	public bool inPower;
	public int nextDoorHeight = 0;
	public float friction = 0;


	/// <summary>
	/// Infinite mode reports a fixed 1.1; story mode divides distance by the level's totalTime,
	/// e.g. 500 of 1000 gives 0.5.
	/// </summary>
	public float levelPercent{
		get{
			if (Global.infiniteMode) {
				return 1.1f;
			}
			else {
				return currentDist/currentLevel.totalTime;
			}
		}
	}
	
	/// <summary>
	/// Sums armor, sword and boots over 18, e.g. 3 + 3 + 3 gives 0.5.
	/// </summary>
	public float upgradeLevelCombat() {
		float combatLevel = 0;
		combatLevel += GameMaster.mainStats.armor;
		combatLevel += GameMaster.mainStats.sword;
		combatLevel += GameMaster.mainStats.boots;
		combatLevel /= 18f;
		return combatLevel;
		
	}
	
	private void calcPotSpdConst() {
		float speedLevel = 0;
		speedLevel += GameMaster.mainStats.rocket;
		
		speedLevel += GameMaster.mainStats.bonus;
		speedLevel += GameMaster.mainStats.extraction;
		speedLevel += GameMaster.mainStats.oil;
		float enemiesLevel = 0;
		
		
		enemiesLevel += GameMaster.mainStats.armor;
		enemiesLevel += GameMaster.mainStats.sword;
		enemiesLevel += GameMaster.mainStats.boots;
		speedLevel = speedLevel/24f*(targetSpeedTime.Length-1);//normalize for size of targetSpeedTime
		// Speed stats summing to 12 give 12/24*9 = 4.5, truncated to index 4 (115); sums from 0
		// through 26 keep the index within 0 to 9.
		currentTargetSpeedTime = targetSpeedTime[(int)speedLevel];
		enemiesLevel /= 42f;//normalize
		// Combat stats summing to 21 give 0.5 and 3375 + 2362.5 = 5737.5; a larger value slows the
		// lava ramp in update.
		maxGameplayTime = 3375 + enemiesLevel*4725;
	}
	


	
	private void update() {
		// Grows a little slower than distance, e.g. distance 1000 gives about 0.033 * 372.6 ≈
		// 12.3.
		float normalBonus = 0.033f * Mathf.Pow(currentDist,0.857f);
		float gameTime = 0;
		// Past 1350 ticks the ramp adds currentTargetSpeedTime for every maxGameplayTime ticks,
		// e.g. 45 * 675 / 3375 = 9 at realTime 2025.
		if (realTime > 1350) {
			gameTime = currentTargetSpeedTime*(realTime-1350) / maxGameplayTime;
		}else {
			gameTime = 0;
		}
		// Friction removes a fraction of speed on each call, except during a boss or while the
		// character is not in game.
		if (MainChar.instance.inGame && !inBoss) {
			globalSpeed -= globalSpeed * friction;
		}
		if (!Global.infiniteMode) {
			lavaSpeed = 6f + normalBonus + gameTime;
		}
		else {
			lavaSpeed = 15f + normalBonus *0.9f + gameTime*0.9f;
		}
		updateDist();
		updateTime();
		// addedDisplaySpeed decays by 2% per call, and comboBoostProgress drains over 60 calls.
		addedDisplaySpeed *= 0.98f;
		comboBoostProgress -= 1 / 60f;
	}




	public void destroy() {
		// Clears the session's mission triggers before saving, then stops the heartbeat sound and
		// closes both timed analytics events.
		MissionMaster.reset("bombEnd");
		MissionMaster.reset("endGameSession");
		MissionMaster.reset("dash");
		MissionMaster.reset("hurt");
		MissionMaster.reset("kingGone");//this is to prevent the kills from advancing in the wrong session
		MissionMaster.reset("fellDown");
		MissionMaster.save();
		AudioController.Stop("heartbeat_02");
		Flurry.endTimedEvent("playInfinite");
		Flurry.endTimedEvent("play");
	}
	private void updateTime() {
		// realTime counts only after launch and while pausing is allowed; the constructor and
		// onDieBegin both clear canPause.
		if (isInMainGameplay) {
			if (GameMaster.canPause) {
				realTime++;
				if (timeEnabled) {
					UI.setText("TimeText",timify(realTime/6));
				}
			}

		}
		
	}
	
	/// <summary>
	/// Takes tenths of a unit: timify(754) gives mins 1, secs 154/10 = 15 and digit 4, so
	/// "01:15:40", because a literal 0 is always appended.
	/// </summary>
	public string timify(int time) {
		int mins = Mathf.FloorToInt(time/600);
		int secs = Mathf.FloorToInt((time%600/10));
		int micro = Mathf.FloorToInt((time%600)%10);
		string finalMins = mins.ToString();
		string finalSecs = secs.ToString();
		string finalMicro = micro.ToString();
		if (mins < 10)  finalMins = "0" + mins;
		if (secs < 10)  finalSecs = "0" + secs;
		return finalMins + ":" + finalSecs + ":" + finalMicro + "0";
	}
	
	
	
	/// <summary>
	/// Entering a floor cutscene ensures a speed of at least 35, drops friction, halts all spawning
	/// and plays the calm track of the current song unless explosive strikes are on.
	/// </summary>
	private void onFloor() {
		
		if (GameMaster.helper.globalSpeed < 35f) {
			GameMaster.helper.globalSpeed = 35;
		}
		friction = 0;

		fillerSpawner.stopSpawning();
		dangerSpawner.stopSpawning();
		BonusSpawner.canSpawn = false;

		if (!MainChar.instance.explosiveStrikes ) {
			AudioController.PlayMusic("Level " + Global.songNum + " Calm");
		}
		isSpawningSpecial = false;
	}


	private void beginMainGameplay(){
		GameplayBegan = true;
		startSpawning();
		// update is registered under the same key as updateDist, and it calls updateDist itself.
		PuppetMaster.SetUpdate(update,"helperMainUpdate");
	}
	
	
	private void startSpawning() {
		// Both spawners restart from the first step of their level timelines.
		dangerSpawner.init(currentLevel.stepsThreatening[0]);
		fillerSpawner.init(currentLevel.steps[0]);
		BonusSpawner.canSpawn = true;
	}
	
	bool GameplayBegan;
	private void onExitFloor(){
		// Only the first exit raises beginMainGameplay; every exit restarts the timelines with
		// offset -20, whereas finishing a special wave uses 20.
		if (!GameplayBegan) {
			GameMaster.caller.Call("beginMainGameplay");
		}
		
		fillerSpawner.resetSpawning(-20);
		dangerSpawner.resetSpawning(-20);
		BonusSpawner.canSpawn = true;
	}
	
	public SpeedMeter speedMeter;
	public DistanceLine distMeter;
	public int goldGiven;
	public int goldGiven2;
	public float comboBoostProgress;
	public float addedDisplaySpeed;
	
	static int lastSong;
	
	internal void launch(float percentThrow) {
		MissionMaster.beginGameplay();
		isInMainGameplay = true;
		MainChar.instance.launch(percentThrow);
		
		PuppetMaster.WaitToDo(()=>{
			UI.getPage("launcher").hide(false);
			FPI.instance.showHud();
		},75,"hideLauncher");
		// The first run shows the tutorial once, a second after the launch, with play paused.
		if (!Master.stats.tutoShown) {
			PuppetMaster.WaitToDo(()=>{
				Master.stats.tutoShown = true;
				GameMaster.pause();
				FPI.instance.showTuto();
			},60,"tuto");
		}

		addedDisplaySpeed = 0;
		UI.getPage("MissionOverviewForLaunch").hide(false);
		// Tweens shadowIntensity to Shadow.opacityNormal over 2 s, copying it into Shadow.opacity
		// on each step.
		TweenParms tp = new TweenParms();
		tp.Ease(EaseType.EaseInOutQuad);
		tp.OnUpdate(setShadowIntensity);
		tp.Prop("shadowIntensity",Shadow.opacityNormal);
		Tween.to(this,2f,tp);

		AudioController.SetCategoryVolume("Music", 1f, 0f, ActiveState.Generic);
		// lastSong starts at 0, so launches alternate between song 1 and song 2; songNum carries
		// the choice to the "Level N Calm/Normal" picks elsewhere in this class.
		if (lastSong != 1) {
			lastSong = 1;
			SoundPackagesPackage.loadGameplayMusic1();
			AudioController.PlayMusic("Level 1 Calm");

		}else {
			lastSong = 2;
			SoundPackagesPackage.loadGameplayMusic2();
			AudioController.PlayMusic("Level 2 Calm");
		}
		
		
		
		
		
		GameMaster.caller.Call("Launch");
		PuppetMaster.SetUpdate(SurfaceController.update, "surface");

		Global.songNum = lastSong;
	}
	
	
	internal void encounterBoss() {
		// Registers updateTime alone under the main update key, turns off the timeline and bonus
		// spawners, and starts the boss 60 steps after placing it at 0.45 of minX+maxX and y
		// -1100.
		PuppetMaster.SetUpdate(updateTime,"helperMainUpdate");
		dangerSpawner.canSpawn = false;
		fillerSpawner.canSpawn = false;
		GameObject go = Pooled.instantiate("bossBase");
		BossBase boss = go.GetComponent<BossBase>();
		boss.transform.position = new Vector3((Master.minX+Master.maxX)*0.45f,-1100,-0.1f);
		PuppetMaster.WaitToDo(()=>{
			boss.init2();
		},60,ActiveState.Play);
		BonusSpawner.canSpawn = false;

	}
	
	private void setShadowIntensity() {
		Shadow.opacity = shadowIntensity;
	}
	
	public void enterPower() {
		// Friction is zeroed during a power; exitPower hands it to monitor.checkFriction, so it
		// needs the monitor created during gameplay initialization.
		inPower = true;
		friction = 0;
	}
	
	public void exitPower() {
		inPower = false;
		monitor.checkFriction();
	}
	
	public static tk2dSprite bgColor;
	public float shadowIntensity;
	
	public bool isSpawningSpecial;
	public bool timeEnabled;
	
	private void onSpawnSpecial(){
		stopSpawning();
	}
	
	public void stopSpawning() {
		dangerSpawner.stopSpawning();
		fillerSpawner.stopSpawning();
		BonusSpawner.canSpawn = false;
	}
	
	public void spawnSpecialWave(int lvl) {
		// Raising "spawnSpecial" runs onSpawnSpecial through init's listener, halting normal
		// spawning before the independent spawner starts the wave.
		isSpawningSpecial = true;
		SpecialEnemy.lastKillToGoodies = 0;
		SpecialEnemy.numSpecialKilled = 0;
		
		GameMaster.caller.Call("spawnSpecial");
		TimelineSpawner independentSpawner = new TimelineSpawner();
		independentSpawner.isIndependent = true;
		independentSpawner.isImportantSpawner = true;
		independentSpawner.tag = "independent";
		independentSpawner.spawn(currentSpecialEnemyToSpawn(lvl));
		independentSpawner.addDoorListener();
	}
	
	public void spawnBeast() {
		// A one-off independent spawner; unlike spawnSpecialWave it leaves regular spawning
		// running.
		TimelineSpawner independentSpawner = new TimelineSpawner();
		independentSpawner.isIndependent = true;
		independentSpawner.spawn(new SVO("0-15",new string[]{"Beast"},"sides","7-8","lightAngle","inward",string.Empty,"680-700"),true);
	}

	private void finishSpawnSpecial() {
		// Resumes spawning at offset 20 and plays the Normal or the Calm track of the current song
		// depending on Lava.calm.
		isSpawningSpecial = false;
		dangerSpawner.resetSpawning(20);
		fillerSpawner.resetSpawning(20);
		BonusSpawner.canSpawn = true;
		MissionMaster.reset("kingGone");
		if (!MainChar.instance.explosiveStrikes) {
			if (!Lava.calm) {
				AudioController.PlayMusic("Level " + Global.songNum + " Normal");
			}
			else {
				AudioController.PlayMusic("Level " + Global.songNum + " Calm");
			}
		}

	}

	/// <summary>
	/// Level 1 returns one king spawn, level 2 returns two mirrored ones and level 3 returns the
	/// critters wave; any other level returns null, and the wave is built on every call.
	/// </summary>
	public static SVO[] currentSpecialEnemyToSpawn(int lvl) {
		
		
		int t = 0;
		int delayStep = 8;
		int jumpSpeed = 10;
		List<SVO> crittersWave = new List<SVO>();
		// A coin flip picks which side the three king critters start on before alternating.
		if (UnityEngine.Random.value  > 0.5f) {
			crittersWave.Add(new SVO("20-25",new string[]{"king_Critter"},"270-412","14-14","almostNullAngle","random",string.Empty,"auto"));
			crittersWave.Add(new SVO("30-35",new string[]{"king_Critter"},"612-754","19-19","almostNullAngle","random",string.Empty,"auto"));
			crittersWave.Add(new SVO("40-45",new string[]{"king_Critter"},"270-412","24-24","almostNullAngle","random",string.Empty,"auto"));
		}
		else {
			crittersWave.Add(new SVO("20-25",new string[]{"king_Critter"},"612-754","14-14","almostNullAngle","random",string.Empty,"auto"));
			crittersWave.Add(new SVO("30-35",new string[]{"king_Critter"},"270-412","19-19","almostNullAngle","random",string.Empty,"auto"));
			crittersWave.Add(new SVO("40-45",new string[]{"king_Critter"},"612-754","24-24","almostNullAngle","random",string.Empty,"auto"));
		}
		
		// Adds 48 entries for t = 0, 8, …, 376, with jump ranges cycling 10-16, 16-22, 22-28
		// because 28 resets to 10; the wave holds 51 entries in all.
		while (t < 380) {
			SVO add = new SVO(t.ToString() + "-" + (t+delayStep).ToString(),new string[]{"king_CritterCritters"},"320-704",jumpSpeed.ToString() + "-" + (jumpSpeed+6).ToString(),"lightAngle","random",string.Empty,"auto");
			crittersWave.Add(add);
			t += delayStep;
			jumpSpeed+= 6;
			if (jumpSpeed > 22) {
				jumpSpeed = 10;
			}
		}
		
		switch(lvl) {
		case 1:
			return new SVO[] {new SVO("15-30",new string[]{"king_Tryoshka1"},"495-495","23-25","almostNullAngle","inward",string.Empty,"auto")};

			
		case 2:
			

			return new SVO[] {new SVO("0-25",new string[]{"king_Ribble"},"114-263","18-20","angle","inward",string.Empty,"auto")
				,new SVO("0-25",new string[]{"king_Ribble"},"761-910","18-20","angle","inward",string.Empty,"auto")};

			
		case 3:
			

			return crittersWave.ToArray();
			
		}
		return null;
	}
	
	public GameObject showPopup(string name,Vector3 myPos)
	{
		GameObject go = Pooled.instantiate(name);
		// Keeps the popup 20 units inside the horizontal bounds and no lower than -748, then
		// lowers z by 20.
		if (myPos.x < Master.minX + 20)
		{
			myPos.x = Master.minX + 20;
			
		}else if (myPos.x > Master.maxX - 20)
		{
			myPos.x = Master.maxX - 20;
			
		}
		if (myPos.y < -748)
		{
			myPos.y = -748;
		}
		myPos.z -= 20;
		go.transform.position = myPos;
		return go;
	}
	
	
	void makeSpawnBonus(string bonus) {
		// "cor" sets the horn flag and "goodies" spawns a beast at once; unknown names do nothing.
		switch(bonus) {
		case "potion":spawnAPotion = true;break;
		case "cor":spawnAHorn = true;break;
		case "gold":spawnGold = true;break;
		case "bombs":spawnBomb = true;break;
		case "goodies":spawnBeast();break;
		}
	}
	
	public void startBonus() {
		int luck = GameMaster.mainStats.luck;
		BonusSpawner.spawnArray = Master.stats.bonusSpawns.ToArray();
		BonusSpawner.canSpawn = false;
		// Each interval shrinks by 0.2*luck/6 of its base, e.g. luck 6 cuts gold from 1500 to 1200
		// and luck 3 to 1350; spawning stays off until something re-enables it.
		BonusSpawner.setSpawnRate("gold",1500f-1500f*(0.2f*luck/6),0.5f);
		BonusSpawner.setSpawnRate("bombs",3300f-3300f*(0.2f*luck/6),0.5f);
		BonusSpawner.setSpawnRate("potion",4200f-4200f*(0.2f*luck/6),0.5f);
		BonusSpawner.setSpawnRate("cor",9900f-9900f*(0.2f*luck/6),0.5f);
		BonusSpawner.setSpawnRate("goodies",5100f-5100f*(0.2f*luck/6),0.5f);
	}
	
	public void changeMaxHeight(int numDoors) {
		// Changes the shown goal only in story mode and only when numDoors is a valid index into
		// doors.
		if (doors.Length > numDoors && !Global.infiniteMode) {
			distMeter.updateShownDistance(doors[numDoors]);
		}
	}
	public float[] doors;
}
