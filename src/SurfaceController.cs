using UnityEngine;

/// <summary>
/// The screen's surface in a run: a touch that no button took (Button.Update marks those) makes the knight dash
/// sideways to it, which sets back the missions kept without a dash.
/// </summary>
public static class SurfaceController {
	public static bool intercepted;

	public static void update() {
		MainChar knight = MainChar.instance;
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && !intercepted && knight.inGame && !knight.isDead) {
			Vector3 p = knight.transform.position;
			p.x = Mathf.Clamp(UI.Cam.ScreenToWorldPoint(Input.GetTouch(0).position).x, Master.minX, Master.maxX);
			knight.transform.position = p;
			GameMaster.helper.dashed = true;
			MissionMaster.reset("dash");
		}
		intercepted = false;
	}
}
