using UnityEngine;

/// <summary>
/// Carries the character up to the floor's cage at its speed at least (a better rocket is faster),
/// from the start of the floor's cutscene until the floor is left.
/// </summary>
public class Rocket : MonoBehaviour {
	public float speed;

	public void getPlayerForFloor() {
		if (MainChar.instance.isDead) {
			GetComponent<Pooled>().pool();
			return;
		}
		GetComponent<Puppet>().SetUpdate(carry);
		GameMaster.caller.Listen("exitFloorCutscene", drop);
		GameMaster.caller.Call("enterFloorCutscene");
	}

	void carry() {
		if (MainChar.instance.isDead) {
			drop();
			return;
		}
		transform.position = MainChar.instance.transform.position;
		GameMaster.helper.globalSpeed = Mathf.Max(GameMaster.helper.globalSpeed, speed);
	}

	void drop() {
		GameMaster.caller.CancelListen("exitFloorCutscene", drop);
		GetComponent<Pooled>().pool();
	}
}
