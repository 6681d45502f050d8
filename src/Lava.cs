using UnityEngine;

/// <summary>
/// Rises from the launch at GameHelper.lavaSpeed while the character climbs at globalSpeed; gap is
/// their distance apart, in units of distance (65 world units each). It kills when the gap closes,
/// unless a spare heart puts it back to its start.
/// </summary>
public class Lava : MonoBehaviour {
	public static float addedDisplaySpeed;
	public static bool calm;
	float gap = 5;
	const float calmGap = 3;
	Puppet pup;

	void Start() {
		pup = GetComponent<Puppet>();
		addedDisplaySpeed = 0;
		calm = true;
		GameMaster.caller.Listen("Launch", rise);
		GameMaster.caller.Listen("stopLava", stop);
	}

	void rise() {
		pup.SetUpdate(update);
	}

	void stop() {
		pup.SetUpdate(null);
	}

	void update() {
		GameHelper helper = GameMaster.helper;
		gap += (helper.globalSpeed - helper.lavaSpeed) * 0.0075f;
		// A speed gain drops the shown lava (addedDisplaySpeed < 0); the offset fades by 2% a frame.
		addedDisplaySpeed *= 0.98f;
		transform.position = MainChar.instance.transform.position + new Vector3(0, addedDisplaySpeed - gap * 65, 0);
		Shadow.lavaPercent = Mathf.Clamp(1 - gap / calmGap, 0, 1);
		if (calm != gap > calmGap) {
			calm = !calm;
			if (!MainChar.instance.explosiveStrikes) {
				AudioController.PlayMusic("Level " + Global.songNum + (calm ? " Calm" : " Normal"));
			}
		}
		if (gap <= 0 && MainChar.instance.spareHeart()) {
			gap = 5;
		} else if (gap <= 0) {
			stop();
			MainChar.instance.die();
		}
	}
}
