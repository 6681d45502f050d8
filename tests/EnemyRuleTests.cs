/*
 * Drives the game in this process through a GameInProcess handle: each test reaches the launcher
 * with taps and frame waits, places pooled enemies by hand through put, sets statics by reflection
 * (tilt, GameHelper's spawn flags) and reads the game's fields back through dynamic. Enemies are
 * never destroyed but parked, so pooled takes a y below -5000 as killed and returned. hero and
 * helper are only filled by toLauncher, so every test calls toLauncher or launched before it uses
 * them.
 */
using System;
using Xunit;

// Rules of the enemies and the bonuses, on a game started in this process and brought to the
// launcher of its first run (climb speed 0, so placed enemies stay where they are put).
[Collection("enemies")]
public class EnemyRuleTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so each Fact starts a fresh game in the folder of
	/// a new HostRun.
	/// </summary>
	GameInProcess game = new GameInProcess(new HostRun().folder);
	dynamic hero, helper;

	/// <summary>
	/// The 30 and 290 frame waits cover the title and the move to the launcher; hero and helper are
	/// read only after them.
	/// </summary>
	void toLauncher() {
		game.wait(30);
		game.tap("bt_exitTitle");
		game.wait(290);
		hero = game.get("MainChar", "instance");
		helper = game.get("GameMaster", "helper");
	}

	// Thrown with the device held level, the tutorial closed.
	void launched() {
		// The tilt is set before the game starts, so the steering's first readings are of a level
		// device; the touch at the screen centre (512, 384) throws, and the tutorial page is
		// closed 70 frames later.
		tilt(0, 0.2f, -1);
		toLauncher();
		game.call("UnityEngine.Input", "setTouch", Activator.CreateInstance(game.type("UnityEngine.Vector2"), 512f, 384f));
		game.wait(70);
		game.tap("bt_closeMeGameplay");
	}

	/// <summary>
	/// Builds the vector from the type the game resolves by name, so the value is of the game's own
	/// Vector3.
	/// </summary>
	dynamic vec(float x, float y, float z = 0f) {
		return Activator.CreateInstance(game.type("UnityEngine.Vector3"), x, y, z);
	}

	void tilt(float x, float y, float z) {
		// Both Input.acceleration and Sensor.gravity get the same vector, so code reading either
		// sees one tilt.
		game.type("UnityEngine.Input").GetProperty("acceleration").SetValue(null, vec(x, y, z));
		game.type("Sensor").GetField("gravity").SetValue(null, vec(x, y, z));
	}

	/// <summary>
	/// Takes an enemy from the pool by its path under enemies/monsters, places it at (x, y), and
	/// zeroes its gravity so it stays where put while the climb speed is 0; init2 runs after the
	/// placement.
	/// </summary>
	dynamic put(string name, float x, float y) {
		dynamic e = game.call("Pooled", "instantiate", "enemies/monsters/" + name);
		e.transform.position = vec(x, y);
		dynamic enemy = e.GetComponent(game.type("BasicEnemy"));
		enemy.gravity = 0f;
		enemy.init2();
		return enemy;
	}

	bool pooled(dynamic enemy) {
		return enemy.transform.position.y < -5000;
	}

	[Fact]
	public void aStrikeKillsAndUncountsTheDangerousFillersNeverCountAndABlastKillsOnlyTheEnemiesNearIt() {
		toLauncher();
		game.call("FPI", "unlockNewFeature", 2);
		// fillerSpawn makes this enemy a filler, so only the enemy put next counts in
		// numDangerous, which is then 1.
		put("basicLv1", 100, -100).fillerSpawn();
		dynamic struck = put("basicLv1", 512, -384);
		Assert.Equal(1, game.get("BasicEnemy", "numDangerous"));
		game.wait(1);
		Assert.True(pooled(struck));
		Assert.False(struck.gameObject.GetComponent(game.type("ShadowCaster")).visible);
		// One strike takes the climb speed from 0 to 10, the kill leaves numDangerous at 0, and
		// the monsters mission counts 1.
		Assert.Equal(10f, (float)helper.globalSpeed);
		Assert.Equal(0, game.get("BasicEnemy", "numDangerous"));
		Assert.Equal(1, game.call("MissionMaster", "getMissionByGroup", "monsters").advancement);
		// Speed back to 0 so the placed enemies stay put; with spawnBomb set, killing the flyer on
		// the strike point gives a bomb whose blast reaches the enemy 184 units above it (y -200)
		// but not the one 284 above (y -100).
		helper.globalSpeed = 0f;
		game.type("GameHelper").GetField("spawnBomb").SetValue(null, true);
		put("flyingLv1", 512, -384);
		dynamic near = put("basicLv1", 512, -200), far = put("basicLv1", 512, -100);
		game.wait(2);
		Assert.True(pooled(near));
		Assert.False(pooled(far));
		// 1 is the far enemy, still alive; the filler never counted.
		Assert.Equal(1, game.get("BasicEnemy", "numDangerous"));
	}

	[Fact]
	public void thePotionPowerLastsTenSecondsAndOneALevelWithoutFrictionAndAPausePutsItsEndOff() {
		toLauncher();
		// Potion level 1; with spawnAPotion set the next kill gives the potion, so one frame later
		// the power is on, strikes are explosive and friction is 0.
		game.get("Master", "stats").mainStats.potion = 1;
		game.type("GameHelper").GetField("spawnAPotion").SetValue(null, true);
		put("basicLv1", 512, -384);
		game.wait(1);
		Assert.True(helper.inPower && hero.explosiveStrikes);
		Assert.Equal(0f, (float)helper.friction);
		put("basicLv1", 512, -384);
		game.wait(1);
		// A strike while in power leaves a PowerSparkle in the scene.
		Assert.NotNull(game.call("UnityEngine.GameObject", "Find", "PowerSparkle(Clone)"));
		// 600 frames pass in pause; after resuming, the power still holds at 650 frames and is
		// gone 10 frames later with friction back at 0.001, so the paused frames did not count
		// toward its end.
		game.press("pause");
		game.wait(600);
		game.tap("bt_resume");
		game.wait(650);
		Assert.True(helper.inPower);
		game.wait(10);
		Assert.False(helper.inPower || hero.explosiveStrikes);
		Assert.Equal(0.001f, (float)helper.friction);
	}

	// Struck, the Tryoshka comes apart into 2, 4 and 8 smaller kings that fall back in where each was struck,
	// so a character holding still strikes all 15, and the wave ends with the last.
	[Fact]
	public void theTryoshkasPiecesFallBackInToACharacterHoldingStillFifteenKillsInAll() {
		launched();
		bool finished = false;
		// Listens before the wave starts, so its finish cannot be missed.
		game.get("GameMaster", "caller").Listen("spawnSpecialFinish", (Action)(() => finished = true));
		helper.spawnSpecialWave(1);
		game.wait(40);
		foreach (dynamic g in game.call("UnityEngine.PlayerLoop", "Objects")) {
			// After 40 frames the Tryoshka is on screen; moved onto the character, it is struck,
			// and its pieces fall back in on that same spot.
			if (g.name == "king_Tryoshka1(Clone)") g.transform.position = hero.transform.position;
		}
		// At most 60 rounds of 10 frames, the speed held at 100 as strikes would keep it; the loop
		// stops as soon as the wave ends, which needs 1 + 2 + 4 + 8 = 15 kills.
		for (int i = 0; i < 60 && !finished; i++) {
			helper.globalSpeed = 100f;
			game.wait(10);
		}
		Assert.True(finished);
		Assert.Equal(15, game.get("SpecialEnemy", "numSpecialKilled"));
	}

	[Fact]
	public void theCharacterSteersWithinThePlayAreaAndAKingsWaveEndsWhenItsLastKingIsGone() {
		launched();
		// Tilted right (x 0.5); 60 frames later the character stands at x 1024, the right edge,
		// and not beyond.
		tilt(0.5f, 0.2f, -0.8f);
		game.wait(60);
		Assert.Equal(1024f, (float)hero.transform.position.x);
		bool finished = false;
		game.get("GameMaster", "caller").Listen("spawnSpecialFinish", (Action)(() => finished = true));
		helper.spawnSpecialWave(2);
		game.wait(40);
		// Holds the two Ribble kings that wave 2 is expected to bring.
		dynamic[] kings = new dynamic[2];
		int n = 0;
		foreach (dynamic g in game.call("UnityEngine.PlayerLoop", "Objects")) {
			if (g.name == "king_Ribble(Clone)") kings[n++] = g;
		}
		// One king struck, one left, so the wave is not finished.
		kings[0].transform.position = hero.transform.position;
		game.wait(1);
		Assert.False(finished);
		// The second king is moved far below (y -3000) instead of being struck: the wave ends once
		// it is gone, and numSpecialKilled stays 1.
		kings[1].transform.position = vec(512, -3000);
		game.wait(1);
		Assert.True(finished);
		Assert.Equal(1, game.get("SpecialEnemy", "numSpecialKilled"));
	}

	[Fact]
	public void theSwordRaisesTheStrikesGainSpikesAndShotsHurtAndArmorSoftensTheHurt() {
		toLauncher();
		dynamic stats = game.get("Master", "stats").mainStats;
		// Sword level 2: one strike from speed 0 gives 16, against 10 with no sword in the first
		// test.
		stats.sword = 2;
		put("basicLv1", 512, -384);
		game.wait(1);
		Assert.Equal(16f, (float)helper.globalSpeed);
		helper.globalSpeed = 100f;
		// At speed 100, striking a spike ball leaves the speed at 60 and the ball alive.
		dynamic spikes = put("spikeBallLv1", 512, -384);
		game.wait(1);
		Assert.Equal(60f, (float)helper.globalSpeed, 3);
		Assert.False(pooled(spikes));
		// Armor 2; the shot fired toward (512, -200) hits within 30 frames, taking the speed from
		// 60 to 48, and is then pooled.
		stats.armor = 2;
		dynamic shot = game.call("Pooled", "instantiate", "enemies/particles/shooterLv1");
		shot.GetComponent(game.type("BasicProjectile")).fire(vec(512, -200));
		game.wait(30);
		Assert.Equal(48f, (float)helper.globalSpeed, 3);
		Assert.True(pooled(shot));
	}

	// The lava's first touch takes the spare heart of floor 8, a fall: the height without a fall counts
	// again from there. After death no rocket carries and no cage counts a floor.
	[Fact]
	public void theLavaTakesTheSpareHeartFirstAndADeadCharacterIsNeitherCarriedNorCredited() {
		// Set before the first frame: two hearts, and the tutorial marked as seen.
		game.get("Master", "stats").mainStats.hearts = 2;
		game.get("Master", "stats").tutoShown = true;
		toLauncher();
		game.call("UnityEngine.Input", "setTouch", Activator.CreateInstance(game.type("UnityEngine.Vector2"), 512f, 384f));
		game.wait(2);
		// The height jumps to 400 with speed 0; one frame later the no-fall mission reads 400.
		helper.currentDist = 400f;
		helper.globalSpeed = 0f;
		game.wait(1);
		dynamic noFall = game.call("MissionMaster", "getMissionByGroup", "noFallDistance");
		Assert.Equal(400, noFall.advancement);
		float spared = 0;
		// The speed is zeroed every frame, so the character sinks back to the lava; the first
		// frame it comes back above 0 is the spare heart's bounce, where the fall point must equal
		// the current height and the no-fall count restart at 0 or 1; spared keeps the highest
		// bounce speed, expected between 50 and 70, and the loop ends once the next touch kills.
		for (int i = 0; i < 600 && !hero.isDead; i++) {
			if (spared == 0 && helper.globalSpeed > 0) {
				Assert.Equal((float)helper.currentDist, (float)helper.currentDistWhereIFell);
				Assert.InRange((int)noFall.advancement, 0, 1);
			}
			spared = Math.Max(spared, (float)helper.globalSpeed);
			helper.globalSpeed = 0f;
			game.wait(1);
		}
		Assert.True(hero.isDead);
		Assert.InRange(spared, 50f, 70f);
		bool credited = false;
		// After death a cage is placed at (512, -400) and a rocket's update is replaced by its
		// carry method through Puppet; two frames later no floor exit was credited and the speed
		// is still 0.
		game.get("GameMaster", "caller").Listen("exitFloorSimple", (Action)(() => credited = true));
		dynamic cage = game.call("Pooled", "instantiate", "cage");
		cage.transform.position = vec(512, -400);
		cage.GetComponent(game.type("Cage")).init2();
		dynamic rocket = game.call("Pooled", "instantiate", "MainChar/rocket7").GetComponent(game.type("Rocket"));
		rocket.gameObject.GetComponent(game.type("Puppet")).SetUpdate(game.type("Rocket").GetMethod("carry", (System.Reflection.BindingFlags)36).CreateDelegate(typeof(Action), rocket), "update");
		game.wait(2);
		Assert.False(credited);
		Assert.Equal(0f, (float)helper.globalSpeed);
	}

	[Fact]
	public void theBeastRisesIntoTheWayOfACharacterWhoFollowsItAndItsStrikeCountsAGoodie() {
		toLauncher();
		game.call("FPI", "unlockNewFeature", 4);
		helper.spawnBeast();
		dynamic beast = null;
		// Each frame the character is put under the beast at y -384 until the beast is pooled or
		// 200 frames pass; Find is only tried until the beast appears, then that handle is kept.
		for (int i = 0; i < 200 && (beast == null || !pooled(beast)); i++) {
			beast = beast ?? game.call("UnityEngine.GameObject", "Find", "Beast(Clone)");
			if (beast != null) hero.transform.position = vec(beast.transform.position.x, -384);
			game.wait(1);
		}
		Assert.Equal(1, game.call("MissionMaster", "getMissionByGroup", "goodie").advancement);
	}

	[Fact]
	public void aDodgedBossComesBackFromBelow() {
		toLauncher();
		dynamic boss = game.call("Pooled", "instantiate", "bossBase");
		// The boss starts at (-2000, -1100); 120 frames later it has risen to a y between 0 and
		// 584, and 20 frames after that, left alone, it is below -1100 again.
		boss.transform.position = vec(-2000, -1100);
		boss.GetComponent(game.type("BossBase")).init2();
		game.wait(120);
		Assert.InRange((float)boss.transform.position.y, 0f, 584f);
		game.wait(20);
		Assert.True(boss.transform.position.y < -1100);
	}
}
