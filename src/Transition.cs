using System;

public class Transition : Page {

	public Action todo;

	public override void show(bool overrideGroup = false, bool instant = false) {
		base.show(overrideGroup, instant);
		// 20 frames: the page's 0.3 s slide-in (18 frames) has covered the screen.
		PuppetMaster.WaitToDo(covered, 20, "transition", ActiveState.Generic);
	}

	void covered() {
		hide();
		todo();
	}
}
