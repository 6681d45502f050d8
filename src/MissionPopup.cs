/*
 * Queues popup contents in a static queue and drains it through the one page named "pop_mission".
 * A call made while that page is inactive shows the entry at once; otherwise the entry waits.
 * Update counts down each entry's frames, then shows the next entry or hides the page.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The page telling that a mission or an achievement is accomplished, each shown in turn for 150 frames.
/// </summary>
public class MissionPopup : MonoBehaviour {
	public tk2dSprite pic;
	public tk2dTextMesh title;
	public tk2dTextMesh description;
	/// <summary>
	/// Each entry holds picture, description and title; the title is null for a plain mission,
	/// which hides its text object.
	/// </summary>
	static Queue<string[]> waiting = new Queue<string[]>();
	int frames;

	public static void showPopup(string pic, string description, bool isAchievement = false, string title = "") {
		waiting.Enqueue(new string[] { pic, description, isAchievement ? title : null });
		MissionPopup p = UI.getItem("pop_mission").GetComponent<MissionPopup>();
		if (!p.gameObject.activeSelf) {
			p.next();
		}
	}

	void next() {
		string[] w = waiting.Dequeue();
		pic.SetSprite(w[0]);
		description.text = w[1];
		description.Commit();
		title.gameObject.SetActive(w[2] != null);
		title.text = w[2];
		title.Commit();
		frames = 150;
		// Shown with overrideGroup, so other pages of its group stay up.
		GetComponent<Page>().show(true);
	}

	void Update() {
		// With two entries queued together, the first shows for 150 frames and the second for the
		// next 150, and the page starts hiding on the 300th Update.
		if (--frames == 0) {
			if (waiting.Count > 0) {
				next();
			} else {
				GetComponent<Page>().hide();
			}
		}
	}
}
