// Stand-in for the 2D Toolkit sprite plug-in (tk2d): sprite, text and animator components that keep their state; nothing is drawn.
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public string spriteName;

	public void SetSprite(string name) {
		spriteName = name;
	}
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dSlicedSprite : tk2dBaseSprite {
	public Vector2 dimensions;
}

public class tk2dClippedSpriteSample : tk2dBaseSprite {
	public Vector2 clipTopRight = new Vector2(1, 1);
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;

	/// <summary>
	/// Commit does nothing in this stub; tk2d rebuilds the text mesh from text and color there.
	/// </summary>
	public void Commit() {
	}
}

public class tk2dSpriteAnimationClip {
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	tk2dSpriteAnimationClip playing;

	public void Play() {
		playing = new tk2dSpriteAnimationClip();
	}

	void Update() {
		// Play completes on the very next Update here, calling AnimationCompleted once with a new
		// empty clip; tk2d plays the clip's frames first.
		tk2dSpriteAnimationClip clip = playing;
		playing = null;
		if (clip != null && AnimationCompleted != null) AnimationCompleted(this, clip);
	}
}

public static class tk2dSystem {
	public static string CurrentPlatform;
}
