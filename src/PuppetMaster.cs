/*
 * Runs deferred and repeating actions from one hidden MonoBehaviour that is created on the first
 * add and survives level loads. Each job carries a state and runs only while gameState equals that
 * state, or always when the state is Generic. Every frame the repeating jobs run first, then
 * waiting jobs count down and each fires once. Jobs are keyed by key and state together, so
 * stopping a job that was added with Generic, as the Action extension does, needs Generic passed
 * explicitly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class PuppetMaster {

	class Job {
		public Action a;
		public string key;
		public ActiveState state;
		public int frames;
	}

	class Ticker : MonoBehaviour {
		void Update() { tick(); }
	}

	public static event EventHandler OnChangeGameState;
	public static ActiveState playState { get; set; } = ActiveState.Play;

	static ActiveState _gameState = ActiveState.Interface;
	public static ActiveState gameState {
		get { return _gameState; }
		set {
			_gameState = value;
			// Raised on every assignment, even when the state does not change.
			if (OnChangeGameState != null) OnChangeGameState(null, new ActiveEvent(value));
		}
	}

	static List<Job> updates = new List<Job>();
	static List<Job> waits = new List<Job>();
	static Ticker ticker;

	public static void WaitToDo(Action a, int frames = 0, ActiveState state = ActiveState.Play) {
		WaitToDo(a, frames, null, state);
	}

	public static void WaitToDo(Action a, int frames, string key, ActiveState state = ActiveState.Play) {
		// A key replaces any waiting job with the same key and state; a null key never replaces
		// one.
		if (key != null) StopWaitToDo(key, state);
		add(waits, a, key, state, frames);
	}

	public static void StopWaitToDo(string key, ActiveState state = ActiveState.Play) {
		// A null key removes every unkeyed waiting job of that state; SetUpdate treats a null key
		// the same way for updates.
		waits.RemoveAll(j => j.key == key && j.state == state);
	}

	public static void SetUpdate(Action a, string key, ActiveState state = ActiveState.Play) {
		updates.RemoveAll(j => j.key == key && j.state == state);
		if (a != null) add(updates, a, key, state, 0);
	}

	public static void CleanMode(ActiveState state) {
		updates.RemoveAll(j => j.state == state);
		waits.RemoveAll(j => j.state == state);
	}

	static void add(List<Job> l, Action a, string key, ActiveState state, int frames) {
		if (ticker == null) {
			GameObject go = new GameObject("PuppetMaster");
			ticker = go.AddComponent<Ticker>();
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
		l.Add(new Job { a = a, key = key, state = state, frames = frames });
	}

	static bool runs(ActiveState state) {
		return state == ActiveState.Generic || state == _gameState;
	}

	// Jobs added during a tick wait for the next one; jobs removed during it don't run.
	static void tick() {
		Job[] w = waits.ToArray();
		foreach (Job j in updates.ToArray()) {
			if (updates.Contains(j) && runs(j.state)) j.a();
		}
		foreach (Job j in w) {
			// The count drops only on ticks where the job's state runs: frames 0 fires on the
			// first such tick, and frames 2 fires on the third, after checking 2, 1 and then 0.
			if (waits.Contains(j) && runs(j.state) && j.frames-- <= 0) {
				waits.Remove(j);
				j.a();
			}
		}
	}
}
