/*
 * Holds keyed update actions and keyed tweens for one object. Update runs every action, but only
 * while PuppetMaster.gameState is Play. Setting a key again replaces its action, and a null action
 * removes it. Starting a tween under a key kills the tween already stored there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

public class Puppet : MonoBehaviour {

	Dictionary<string, Action> updates = new Dictionary<string, Action>();
	Dictionary<string, Tweener> tweens = new Dictionary<string, Tweener>();

	// Puppets tick in the Play state on their own; nothing of theirs listens on a state's caller.
	public static void SetCaller(ActiveState state, Caller caller) {
	}

	public void SetUpdate(Action a, string key = "update") {
		if (a == null) updates.Remove(key);
		else updates[key] = a;
	}

	internal void clearUpdates() {
		updates.Clear();
	}

	void Update() {
		if (PuppetMaster.gameState != ActiveState.Play) return;
		Action a;
		// Loops over a copy of the keys so actions may add or remove updates; an update removed
		// during this pass does not run.
		foreach (string key in new List<string>(updates.Keys)) {
			if (updates.TryGetValue(key, out a)) a();
		}
	}

	public Tweener Tween(object target, float duration, TweenParms parms, string key) {
		Tween(null, key);
		return tweens[key] = HOTween.To(target, duration, parms);
	}

	public void Tween(object target, string key) {
		Tweener t;
		if (tweens.TryGetValue(key, out t)) {
			t.Kill();
			tweens.Remove(key);
		}
	}

	/// <summary>
	/// May return a tween that has already completed, since finished tweens stay stored under their
	/// key until they are replaced or stopped.
	/// </summary>
	public Tweener GetTween(string key) {
		Tweener t;
		tweens.TryGetValue(key, out t);
		return t;
	}
}
