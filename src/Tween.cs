using System;
using Holoville.HOTween;
using UnityEngine;

public class Tween {

	Tweener tweener;
	ActiveState mode;
	bool pausedHere = false;
	bool wasPaused = false;

	/// <summary>
	/// From construction until the tweener is killed, pauses it whenever the game state differs from mode.
	/// </summary>
	Tween(Tweener tweener, ActiveState mode = ActiveState.Play)
	{
		PuppetMaster.OnChangeGameState += OnChangeGameState;
		this.tweener = tweener;
		this.mode = mode;
	}

	void OnChangeGameState(object sender, EventArgs e)
	{
		var gameStateEvent = (ActiveEvent)e;

		// A killed tweener is let go at the next state change.
		if (tweener.destroyed) {
			PuppetMaster.OnChangeGameState -= OnChangeGameState;
			return;
		}

		if (mode == gameStateEvent.state)
		{
			// pausedHere marks a pause made here; wasPaused remembers the tweener was already
			// paused then, so it is not resumed.
			if (pausedHere) {
				pausedHere = false;
				if(!wasPaused){
					tweener.Play();
				}
			}
		} else if (!pausedHere) {
			pausedHere = true;
			wasPaused = tweener.isPaused;
			tweener.Pause();
		}
	}

	public static Tweener to(object p_target, float p_duration, TweenParms p_parms, ActiveState mode = ActiveState.Play)
	{
		Tweener t = HOTween.To(p_target, p_duration, p_parms);

		// Play-mode tweens get no wrapper and are never paused by state changes.
		if (mode != ActiveState.Play) {
			new Tween(t, mode);
		}
		return t;
	} 
}
