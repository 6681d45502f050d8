using UnityEngine;

public class MainChar : MonoBehaviour, ICollidable {
	public static MainChar instance;
	public MainCharStatsVO myStats;
	public bool inGame;
	public bool isDead;
	public bool lastStomped;
	public bool explosiveStrikes;
	int heartsLeft;

	void Awake() {
		instance = this;
		StatsCentral.getStatsForChar(this);
		heartsLeft = myStats.hearts;
		GetComponent<ColliderContainer>().setMediator(this);
		GetComponent<Puppet>().SetUpdate(steer, "steer");
	}

	/// <summary>
	/// Tilt steering: the character moves sideways 20 units a frame, and 2 more a boots level, per
	/// unit of AccelControls.value.x, within the play area.
	/// </summary>
	void steer() {
		if (inGame && !isDead) {
			Vector3 p = transform.position;
			p.x = Mathf.Clamp(p.x + AccelControls.value.x * (20 + 2 * myStats.boots), Master.minX, Master.maxX);
			transform.position = p;
		}
	}

	/// <summary>
	/// Striking an enemy kills it and speeds the climb by 10, and 3 more a sword level. A spiked
	/// enemy or a projectile hurts instead.
	/// </summary>
	public void enterCollision(GameObject other, string layer, Bounds bounds) {
		BasicEnemy enemy = other.GetComponent<BasicEnemy>();
		BasicProjectile shot = other.GetComponent<BasicProjectile>();
		Vector3 at = other.transform.position;
		if (isDead) {
			return;
		}
		if (shot || (enemy && enemy.spiked)) {
			hurt();
			if (shot) {
				shot.GetComponent<Pooled>().pool();
			}
		} else if (enemy && enemy.kill("swordKill")) {
			GameMaster.helper.globalSpeed += 10 + 3 * myStats.sword;
			if (explosiveStrikes) {
				Pooled.instantiate("PowerSparkle").transform.position = at;
			}
		}
	}

	/// <summary>
	/// A hurt costs 40% of the climb speed, each armor level softening it (level 2 halves the loss),
	/// and sets the missions that ask for no hurt back.
	/// </summary>
	public void hurt() {
		GameMaster.helper.globalSpeed -= GameMaster.helper.globalSpeed * 0.4f / (1 + 0.5f * myStats.armor);
		MissionMaster.reset("hurt");
	}

	/// <summary>
	/// The potion power: no friction and flashing colours for 10 s plus 1 s a potion level, fading
	/// over its last 1.5 s; strikes burst power sparkles meanwhile.
	/// </summary>
	public void startPotion() {
		int frames = 600 + 60 * myStats.potion;
		SuperPowerScript power = GetComponent<SuperPowerScript>();
		GameMaster.helper.enterPower();
		explosiveStrikes = true;
		MissionMaster.trigger("potion");
		power.StartPotion(myStats.potion - 1);
		PuppetMaster.WaitToDo(power.StartPotionFade, frames - 90, "potionFade");
		PuppetMaster.WaitToDo(() => {
			explosiveStrikes = false;
			power.StopPotion();
			GameMaster.helper.exitPower();
		}, frames, "potionEnd");
	}

	/// <summary>
	/// The throw sets the climb speed: 5 at 0%, 55 at 100%. The ground floor is left 20 frames later.
	/// </summary>
	public void launch(float percentThrow) {
		inGame = true;
		GameMaster.helper.globalSpeed = 5 + 50 * percentThrow;
		PuppetMaster.WaitToDo(() => {
			GameMaster.caller.Call("exitFloorCutscene");
		}, 20);
	}

	/// <summary>
	/// A spare heart (the floors' reward) saves the character once from the lava, which throws him
	/// up 50 faster than it rises; the last one is the life. Caught by the lava, he fell: the height
	/// without a fall counts again from here (fellDown).
	/// </summary>
	public bool spareHeart() {
		if (heartsLeft <= 1) {
			return false;
		}
		heartsLeft--;
		GameMaster.helper.globalSpeed = GameMaster.helper.lavaSpeed + 50;
		GameMaster.helper.currentDistWhereIFell = GameMaster.helper.currentDist;
		MissionMaster.reset("fellDown");
		return true;
	}

	public void die() {
		if (isDead) {
			return;
		}
		isDead = true;
		GameMaster.helper.globalSpeed = 0;
		GameMaster.caller.Call("dieBegin");
		PuppetMaster.WaitToDo(GameMaster.died, 60);
	}

	/// <summary>
	/// Carried by the rocket into the floor's cage: out of the player's hands until the floor is left.
	/// </summary>
	public void prepareToReceiveRocket() {
		inGame = false;
		GameMaster.caller.Listen("exitFloorCutscene", leaveRocket);
	}

	/// <summary>
	/// Leaving the cage, each extraction level speeds the climb by 10.
	/// </summary>
	void leaveRocket() {
		GameMaster.caller.CancelListen("exitFloorCutscene", leaveRocket);
		inGame = true;
		GameMaster.helper.globalSpeed += 10 * myStats.extraction;
	}
}
