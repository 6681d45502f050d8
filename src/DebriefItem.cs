using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// A floor's princess card or item on the debrief: hidden until that floor is reached.
/// </summary>
public class DebriefItem : MonoBehaviour {

	public void notYetAppeared() {
		transform.localScale = Vector3.zero;
	}

	public void appeared() {
		transform.localScale = Vector3.one;
	}

	public void appear() {
		HOTween.To(transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCubic));
	}
}
