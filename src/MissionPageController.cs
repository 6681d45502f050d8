using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists the active missions ("missions"), the finished ones ("finished") or the achievements, one text row each: description and progress.
/// </summary>
public class MissionPageController : MonoBehaviour {
	public string list = "missions";
	public tk2dTextMesh row;
	List<tk2dTextMesh> rows = new List<tk2dTextMesh>();

	void Update() {
		List<MissionSlot> l = list == "achievements" ? MissionMaster.achievements : list == "finished" ? MissionMaster.slots.FindAll(s => s.mission.finished) : MissionMaster.slots;
		for (int i = 0; i < l.Count || i < rows.Count; i++) {
			if (i == rows.Count) {
				tk2dTextMesh r = i == 0 ? row : (tk2dTextMesh)Instantiate(row);
				if (i > 0) {
					r.name = row.name + i;
					r.transform.parent = row.transform.parent;
					r.transform.localPosition = row.transform.localPosition + new Vector3(0, -40 * i, 0);
				}
				rows.Add(r);
			}
			rows[i].gameObject.SetActive(i < l.Count);
			if (i < l.Count) {
				MissionVO m = l[i].mission;
				rows[i].text = m.description + " " + System.Math.Min(m.advancement, m.goal) + "/" + m.goal;
				rows[i].Commit();
			}
		}
	}

	/// <summary>
	/// Debrief: gives the finished missions' rewards, replaces them with the next ones, saves and carries the debrief on.
	/// </summary>
	public void Confirm() {
		foreach (MissionSlot s in MissionMaster.slots) {
			if (s.mission.finished) {
				Master.stats.golds += s.mission.reward;
			}
		}
		MissionMaster.getNewMissions(true);
		MissionMaster.save();
		StatsCentral.save();
		GetComponent<Page>().hide();
		FPI.instance.decideNextDebriefScreen();
	}
}
