using UnityEngine;

/// <summary>
/// A spawned enemy: moves across the view by its speed under gravity and goes back to the pool once
/// off screen. It carries the bonus that was due when it spawned, given by the kill. A spiked one
/// hurts the character it meets and only a bomb kills it; a shooter fires its projectile
/// (enemies/particles/NAME) at the character every 150 frames.
/// </summary>
public class BasicEnemy : MonoBehaviour, IPoolable, ICollidable {
	public static float centerMinX;
	public static float centerMaxX;
	public static OrdereredLayer layer;
	public static int numDangerous;
	public static bool lifeUpHasSpawned;
	public float vX;
	public float vY;
	public float gravity = 0.2f;
	// The mission trigger a kill of this kind also counts for (a king, the goodies' beast).
	public string killTrigger = string.Empty;
	public bool spiked;
	public string projectile = string.Empty;
	int frames;
	bool live, dangerous, gold, bomb, potion, horn;
	Puppet pup;
	ShadowCaster caster;

	public void init() {
		pup = GetComponent<Puppet>();
		caster = GetComponent<ShadowCaster>();
		caster.pup = pup;
		GetComponent<ColliderContainer>().setMediator(this);
	}

	public void similiInit() {
	}

	public virtual void init2() {
		live = dangerous = true;
		numDangerous++;
		gold = GameHelper.spawnGold;
		bomb = GameHelper.spawnBomb;
		potion = GameHelper.spawnAPotion;
		horn = GameHelper.spawnAHorn;
		GameHelper.spawnGold = GameHelper.spawnBomb = GameHelper.spawnAPotion = GameHelper.spawnAHorn = false;
		frames = 0;
		caster.start();
		pup.SetUpdate(update);
	}

	public void fillerSpawn() {
		dangerous = false;
		numDangerous--;
	}

	void update() {
		vY -= gravity;
		Vector3 p = transform.position;
		p.x += vX;
		p.y += vY;
		transform.position = p;
		if (projectile != string.Empty && ++frames % 150 == 75) {
			Pooled.instantiate("enemies/particles/" + projectile).GetComponent<BasicProjectile>().fire(p);
		}
		if (GameMaster.cam.WorldToScreenPoint(p).y < -200 || p.x < Master.minX - 100 || p.x > Master.maxX + 100) {
			remove(false);
		}
	}

	/// <summary>
	/// Killed (by the sword or a bomb): sparkles, its bonus, the kill counted for the missions.
	/// </summary>
	public bool kill(string trigger) {
		if (!live) {
			return false;
		}
		for (int i = 0; i < 6; i++) {
			GameObject s = Pooled.instantiate("Sparkle");
			s.transform.position = transform.position + new Vector3(0, 0, -1);
			s.GetComponent<Sparkle>().spark(Color.white, new Vector3(Random.value * 16 - 8, Random.value * 12, 0), GameMaster.mainStats.sword);
		}
		giveBonus();
		MissionMaster.trigger(trigger);
		GameMaster.helper.onKill(trigger);
		if (killTrigger != string.Empty) {
			MissionMaster.trigger(killTrigger);
		}
		if (MainChar.instance.explosiveStrikes) {
			MissionMaster.trigger("potionKill");
		}
		remove(true);
		return true;
	}

	void giveBonus() {
		if (gold || bomb || potion || horn) {
			MissionMaster.trigger("item");
		}
		if (gold) {
			GameMaster.helper.goldGiven += 50;
		}
		if (bomb) {
			Pooled.instantiate("BombExplosion").GetComponent<BombExplosion>().explode(transform.position);
		}
		if (potion) {
			MainChar.instance.startPotion();
		}
		if (horn) {
			MissionMaster.trigger("horn");
			GameMaster.helper.spawnSpecialWave(Random.Range(GameMaster.mainStats.hornMin, GameMaster.mainStats.hornMax + 1));
		}
	}

	protected virtual void remove(bool killed) {
		if (dangerous) {
			numDangerous--;
		}
		live = dangerous = false;
		caster.disable();
		GetComponent<Pooled>().pool();
	}

	public void enterCollision(GameObject other, string layer, Bounds bounds) {
		if (other.GetComponent<BombExplosion>()) {
			kill("bombKill");
		}
	}
}
