/*
 * Points a character's myStats at the MainCharStatsVO on this object, or at null if there is none.
 */
using UnityEngine;

public class MainCharStatsHandler : MonoBehaviour {
	public void setStats(MainChar chr) {
		chr.myStats = GetComponent<MainCharStatsVO>();
	}
}
