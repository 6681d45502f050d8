/*
 * A UI page that can be shown and hidden, sliding over 0.3 seconds when a Tween2PhasesPageAddon is
 * on the same object. Pages that share a non-empty group replace each other when one is shown
 * singly. UI.begin calls init, which must run before show or hide because it records the resting
 * position and whether the page starts visible. When a hide finishes, the object is deactivated
 * and the page's own caller fires "hide".
 */
using UnityEngine;
using Holoville.HOTween;

public class Page : UI {

	public string group;
	/// <summary>
	/// False from the start of a hide, even though the object stays active until the slide out
	/// ends.
	/// </summary>
	public bool shown;
	public new Caller caller = new Caller();
	Tween2PhasesPageAddon addon;
	Vector3 home;
	Tweener tween;

	public override void init() {
		base.init();
		addon = GetComponent<Tween2PhasesPageAddon>();
		home = transform.localPosition;
		shown = gameObject.activeSelf;
	}

	// A page shown on its own takes the place of the shown page of its group; overrideGroup keeps the others.
	public virtual void show(bool overrideGroup = false, bool instant = false) {
		// A page still sliding out is active but not shown, so it can be shown again here.
		if (shown && gameObject.activeSelf) return;
		if (!overrideGroup && !string.IsNullOrEmpty(group)) {
			foreach (Page p in pages) {
				if (p != this && p.group == group && p.shown) p.hide(instant);
			}
		}
		// Kills a pending hide so its completion can't deactivate the page that is being shown.
		stopSlide();
		gameObject.SetActive(true);
		shown = true;
		if (addon == null) return;
		if (instant) {
			transform.localPosition = home;
		} else {
			// Starts offset by showStartPosition and slides back to home; an offset of (0, -800,
			// 0) makes the page rise into place.
			transform.localPosition = home + addon.showStartPosition;
			tween = HOTween.To(transform, 0.3f, new TweenParms().Prop("localPosition", home));
		}
	}

	public virtual void hide(bool instant = false) {
		if (!gameObject.activeSelf) return;
		stopSlide();
		shown = false;
		if (addon != null && !instant) {
			tween = HOTween.To(transform, 0.3f, new TweenParms().Prop("localPosition", home + addon.hidePosition).OnComplete(hidden));
		} else {
			hidden();
		}
	}

	void hidden() {
		gameObject.SetActive(false);
		caller.Call("hide");
	}

	void stopSlide() {
		if (tween != null) tween.Kill();
		tween = null;
	}
}
