using UnityEngine;

/// <summary>
/// A bomb's blast: for a second its trigger box, as wide as the bomb upgrade level times its size,
/// kills the enemies it meets; its end closes its tally of kills (bombEnd).
/// </summary>
public class BombExplosion : MonoBehaviour {
	public void explode(Vector3 at) {
		transform.position = at;
		transform.localScale = Vector3.one * GameMaster.mainStats.bomb;
		PuppetMaster.WaitToDo(GetComponent<Pooled>().pool, 60);
		PuppetMaster.WaitToDo(() => MissionMaster.reset("bombEnd"), 60);
	}
}
