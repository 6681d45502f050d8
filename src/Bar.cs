/*
 * Shows a value as a fill bar by clipping a child sprite horizontally to the ratio of current to
 * maximum, redrawn whenever either value is set.
 */
using UnityEngine;

public class Bar : MonoBehaviour {

	tk2dClippedSpriteSample sprite;

	float _maxVal = 1f;
	float _curVal = 1f;

	void Awake () {
		sprite = GetComponentInChildren<tk2dClippedSpriteSample>();
	}
	
	public float curVal {
		set {
			_curVal = value;
			update ();
		}
		get {
			return _curVal;
		}
	}
	public float maxVal {
		set {
			_maxVal = value;
			update ();
		}
		get {
			return _maxVal;
		}
	}

	void update () {
		// Example: curVal 3 with maxVal 4 gives 0.75, so only the left three quarters of the
		// sprite show.
		sprite.clipTopRight = new Vector2 (_curVal/_maxVal, 1f);
	}
}
