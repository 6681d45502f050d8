/*
 * Lets an Action schedule itself through PuppetMaster.WaitToDo in the Generic state, so it runs
 * whatever the game state.
 */
using System;

public static class ActionExtensions {

	public static void WaitToDo(this Action a, int frames = 0, string key = null) {
		PuppetMaster.WaitToDo(a, frames, key, ActiveState.Generic);
	}
}
