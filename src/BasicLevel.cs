using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level's waves by step (filler and threatening), its events by height and its door heights.
/// </summary>
public abstract class BasicLevel {
	public List<List<BC>> steps;
	public List<List<BC>> stepsThreatening;
	public List<LevelEvent> events;
	public float[] doors;
	public float totalTime;

	public BasicLevel() {
		setTimeline();
	}

	protected abstract void setTimeline();
}
