/*
 * Pooled spark: init builds a paused, reusable tween that shrinks the sprite to zero in 0.33 s.
 * spark sets colour, size and velocity and plays the tween, update moves the spark with drag and
 * gravity, and the tween's completion rewinds it and returns the spark to the pool.
 */
using UnityEngine;
using Holoville.HOTween;

public class Sparkle : MonoBehaviour,IPoolable
{

	tk2dSprite sprite,sprite2;
	Puppet pup;
	Pooled pool;
	Transform trans;
	Tweener tween;
	
	public void init() {
		sprite = GetComponent<tk2dSprite>();
		pup = GetComponent<Puppet>();
		pool = GetComponent<Pooled>();
		trans = transform;
		sprite2 = trans.FindChild("Sparkle2").GetComponent<tk2dSprite>();
		sprite.scale = Vector3.one;
		sprite2.scale = Vector3.one;
		tween = Tween.to(sprite,0.33f,new TweenParms().Ease(EaseType.EaseInCubic).Prop("scale",Vector3.zero).OnComplete(similiDestroy).Pause().
			AutoKill(false));
	}
	
	
	Vector3 speeds;
	public void spark(Color col,Vector3 speeds,float lvl,float addedTime=1)
	{
		speeds.y -= 3;
		speeds.z = -0.00001f;
		this.speeds = speeds;
		// lvl 0 gives scale 0.5 and lvl 9 gives 1.
		float lev = (lvl/9+1) * 0.5f; 
		sprite2.scale = sprite.scale = new Vector3(lev,lev,1);
		sprite2.color = sprite.color = col;
		// The time scale sets the tween's speed, so an addedTime of 2 halves the spark's life.
		tween.timeScale = addedTime;
		tween.Play();
		pup.SetUpdate(update);
	}
	
	private void update() {
		Vector3 trpos = trans.localPosition;
		trpos += speeds;
		trans.localPosition = trpos;
		trans.Rotate(new Vector3(0,0,2));
		speeds *= 0.97f;
		speeds.y -= 0.4f;
		// Only sprite is tweened, so the child copies its scale on every call.
		sprite2.scale = sprite.scale;
	}
	
	private void similiDestroy() {
		tween.Rewind();
		pool.pool();
	}
	
	/// <summary>
	/// AutoKill(false) keeps the tween alive between uses, so it is killed here.
	/// </summary>
	void OnDestroy() {
		if (tween != null) {
			tween.Kill();
		}
	}




	public void similiInit() {
		
	}
}
