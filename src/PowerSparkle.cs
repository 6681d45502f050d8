/*
 * Pooled animated sparkle: init caches its pool and child animator and hooks clip completion to
 * return itself to the pool; similiInit plays the clip.
 */
using UnityEngine;
using Holoville.HOTween;

public class PowerSparkle: MonoBehaviour, IPoolable
{
	Pooled pool;
	tk2dSpriteAnimator anim;
	public void init() {
		pool = GetComponent<Pooled>(); 
		anim = GetComponentInChildren<tk2dSpriteAnimator>();
		anim.AnimationCompleted = finishedAnimation;
		similiInit();
	}
	
	private void finishedAnimation(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
		pool.pool();
	}
	

	
	
	
	public void similiInit() {
		anim.Play();
	}
}
