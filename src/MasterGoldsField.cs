/*
 * Shows the player's gold total and bounces the text when it changes enough. Updates come from the
 * 'updateGold' and 'updateStats' messages plus one delayed call scheduled in init.
 */
using System;
using UnityEngine;
using Holoville.HOTween;



public class MasterGoldsField : UI {

	private tk2dTextMesh text;
	private Tweener tween;
	private int lastGolds;
	private bool canBounce = true;

	public override void init() {
		Master.caller.Listen("updateGold",onUpdateGold);
		Master.caller.Listen("updateStats",onUpdateGold);
		this.text = transform.FindChild("text").GetComponent<tk2dTextMesh>();
		new Action(onUpdateGold).WaitToDo();
	}

	void onUpdateGold() {
		text.text = "@ "+FPI.spacify(Master.stats.golds);
		text.Commit();
		// lastGolds moves only here, so small steps add up: 100 to 103 to 107 bounces at 107, a
		// gap of 7.
		if (this.gameObject.activeInHierarchy && Mathf.Abs(Master.stats.golds-lastGolds)>5) {
			lastGolds = Master.stats.golds;
			updateFeedback();
		}
	}

	void updateFeedback() {
		if (canBounce) {
			if (tween!=null) {tween.Kill();}
			text.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
			tween = HOTween.To(text.transform, 0.3f, new TweenParms().Ease(EaseType.EaseOutCubic).Prop("localScale", new Vector3(1f, 1f, 1f)));
			new Action(delegate () {
				canBounce = true;
			}).WaitToDo(5);
			canBounce = false;
		}
	}

}
