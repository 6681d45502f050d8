/*
 * buy plays the 'show' clip; bought calls Stop("shown") only when no buy is pending, then clears
 * the flag.
 */
using UnityEngine;

public class PotionCheck : UI {

	private Timeline anim;
	private bool buying = false;

	public override void init(){
		base.init();
		this.anim = GetComponent<Timeline>();
	}
	
	public void bought(){
		if (!buying){
			anim.Stop("shown");
		}
		buying = false;
	}
	
	public void buy(){
		buying = true;
		anim.Play("show");
	}	
	
	public void notBought(){
		anim.Stop("hidden");
	}
	
}
