using UnityEngine;

public class MainChar : MonoBehaviour, ICollidable {
	public static MainChar instance;
	public MainCharStatsVO myStats;
	public bool inGame;
	public bool isDead;
	public bool lastStomped;
	public bool explosiveStrikes;

	void Awake() {
		instance = this;
		StatsCentral.getStatsForChar(this);
		GetComponent<ColliderContainer>().setMediator(this);
		GetComponent<Puppet>().SetUpdate(steer, "steer");
	}

	/// <summary>
	/// Tilt steering: the character moves sideways 20 units a frame per unit of AccelControls.value.x,
	/// within the play area.
	/// </summary>
	void steer() {
		if (inGame && !isDead) {
			Vector3 p = transform.position;
			p.x = Mathf.Clamp(p.x + AccelControls.value.x * 20, Master.minX, Master.maxX);
			transform.position = p;
		}
	}

	/// <summary>
	/// Striking an enemy kills it and speeds the climb by 10.
	/// </summary>
	public void enterCollision(GameObject other, string layer, Bounds bounds) {
		BasicEnemy enemy = other.GetComponent<BasicEnemy>();
		Vector3 at = other.transform.position;
		if (enemy && !isDead && enemy.kill("swordKill")) {
			GameMaster.helper.globalSpeed += 10;
			if (explosiveStrikes) {
				Pooled.instantiate("PowerSparkle").transform.position = at;
			}
		}
	}

	/// <summary>
	/// The potion power: no friction and flashing colours for 5 s plus 1 s a potion level, fading
	/// over its last 1.5 s; strikes burst power sparkles meanwhile.
	/// </summary>
	public void startPotion() {
		int frames = 300 + 60 * myStats.potion;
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

	void leaveRocket() {
		GameMaster.caller.CancelListen("exitFloorCutscene", leaveRocket);
		inGame = true;
	}
}
