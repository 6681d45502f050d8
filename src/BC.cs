using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of waves and its chances to be picked; the tickets are set by the spawner.
/// </summary>
public class BC {
	public List<List<SVO>> arr;
	public int chances;
	public int curChances;
	public int minTicket;
	public int maxTicket;

	public BC(List<List<SVO>> arr, int chances) {
		this.arr = arr;
		this.chances = chances;
		curChances = chances;
	}
}
