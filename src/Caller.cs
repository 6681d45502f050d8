/*
 * Maps event names to listeners that take either no argument or one string, and calls an event's
 * listeners in the order they were added. Listening twice with the same delegate runs it twice,
 * and cancelling removes one occurrence. Calling an event that nobody listens to does nothing.
 */
using System;
using System.Collections.Generic;

public class Caller {

	Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

	public void Listen(string ev, Action a) { add(ev, a); }
	public void Listen(string ev, Action<string> a) { add(ev, a); }
	public void CancelListen(string ev, Action a) { remove(ev, a); }
	public void CancelListen(string ev, Action<string> a) { remove(ev, a); }

	public void Call(string ev) {
		Call(ev, null);
	}

	public void Call(string ev, string arg) {
		List<Delegate> l;
		if (!listeners.TryGetValue(ev, out l)) return;
		// Iterates over a copy, so a listener added during this call waits for the next one; an
		// Action<string> receives null when the event comes through Call(ev).
		foreach (Delegate d in l.ToArray()) {
			// A listener cancelled by an earlier one of this call is skipped.
			if (!l.Contains(d)) continue;
			if (d is Action) ((Action)d)();
			else ((Action<string>)d)(arg);
		}
	}

	public void Destroy() {
		listeners.Clear();
	}

	void add(string ev, Delegate d) {
		List<Delegate> l;
		if (!listeners.TryGetValue(ev, out l)) listeners[ev] = l = new List<Delegate>();
		l.Add(d);
	}

	void remove(string ev, Delegate d) {
		List<Delegate> l;
		if (listeners.TryGetValue(ev, out l)) l.Remove(d);
	}
}
