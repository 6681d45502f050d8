/*
 * Flashes a character's sprites during a potion using HOTween tweens held by Puppet, one per
 * sprite, keyed "potionFlash" plus the sprite name. Every method skips sprites whose names contain
 * "rocket" or equal feet, gloves, flame or boost(Clone). StartPotion must come first, because the
 * other methods look up the tweens it creates. potioning guards StopPotion, Suspend and Resume,
 * but not StartPotionFade.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class SuperPowerScript : MonoBehaviour {
	
	[SerializeField]
	public Color[] colors;
	tk2dBaseSprite[] whatIControl;
	Puppet pup;
	bool potioning=false;
	int level;
	void Start(){
		whatIControl = GetComponentsInChildren<tk2dBaseSprite>();
		pup = GetComponent<Puppet>();
	}

	public void StartPotion(int level){
		potioning=true;
		this.level=level;
		foreach(tk2dBaseSprite t in whatIControl){
			if(t.name.IndexOf("rocket")==-1 && t.name!="feet" && t.name!="gloves" && t.name!="flame" && t.name!="boost(Clone)"){
			
			if(level!=6)t.color=new Color(1,1,1,1);
			else t.color=new Color(0,0,0,1);
			// Level 6 starts from black, other levels from white. The color yoyos toward
			// colors[level] endlessly, so colors needs at least level+1 entries.
			pup.Tween(t,.35555555f,new TweenParms().Ease(EaseType.EaseInOutQuad).Prop("color",colors[level]).Loops(-1,LoopType.Yoyo),"potionFlash"+t.name);
			pup.GetTween("potionFlash"+t.name).GoToAndPlay(0f,true);
			}
		}
	}
	public void StartPotionFade(){
		foreach(tk2dBaseSprite t in whatIControl){
			if(t.name.IndexOf("rocket")==-1 && t.name!="feet" && t.name!="gloves" && t.name!="flame" && t.name!="boost(Clone)"){
				Tweener n = pup.GetTween("potionFlash"+t.name);
				// Keeps the playback position across the rebuild, then runs the flash six times
				// faster.
				float pos = n.position;
				t.color=new Color(0,0,0,1);
				n.ResetAndChangeParms(TweenType.To,n.duration,new TweenParms().Ease(EaseType.EaseInOutQuad).Prop("color",colors[level]).Loops(-1,LoopType.Yoyo));
				n.position=pos;
				n.timeScale*=6f;
			}
		}
	}

	public void StopPotion(){
		if(potioning){
		foreach(tk2dBaseSprite t in whatIControl){
			if(t.name.IndexOf("rocket")==-1 && t.name!="feet" && t.name!="gloves" && t.name!="flame" && t.name!="boost(Clone)"){
				t.color=new Color(0,0,0,1);
			pup.Tween(null,"potionFlash"+t.name);
			}
		}
		potioning=false;
		}
	}
	public void Suspend(){
		if(potioning){
		foreach(tk2dBaseSprite t in whatIControl){
			if(t.name.IndexOf("rocket")==-1 && t.name!="feet" && t.name!="gloves" && t.name!="flame" && t.name!="boost(Clone)"){
				t.color=new Color(0,0,0,1);
			// Sets black and pauses; Resume plays the same tween on from there.
			pup.GetTween("potionFlash"+t.name).Pause();
			}
		}
		}
	}
	
	public void Resume(){
		if(potioning){
		foreach(tk2dBaseSprite t in whatIControl){
			if(t.name.IndexOf("rocket")==-1 && t.name!="feet" && t.name!="gloves" && t.name!="flame" && t.name!="boost(Clone)"){
				t.color=new Color(0,0,0,1);
			pup.GetTween("potionFlash"+t.name).Play();
			}
		}
		}
	}
}
