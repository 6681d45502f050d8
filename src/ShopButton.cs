/*
 * Styles a shop button: each 'checkCanBeBought0' broadcast resets it to the grey 'bt_bg' look, and
 * a following 'somethingCanBeBought' switches it to 'bt_bg2' with white text.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour {

	private tk2dSlicedSprite sprite;
	private tk2dTextMesh txt;
	
	void Awake () {
		this.sprite = GetComponent<tk2dSlicedSprite>();
		this.txt = GetComponentInChildren<tk2dTextMesh>();
		Master.caller.Listen("checkCanBeBought0",onCheckup);
		Master.caller.Listen("somethingCanBeBought",show);
	}

	void onCheckup(){
		sprite.SetSprite("bt_bg");
		txt.color = new Color(0.2f,0.2f,0.2f,1);
		txt.Commit();
	}

	internal void show(){
		sprite.SetSprite("bt_bg2");
		txt.color = Color.white;
		txt.Commit();
	}
}
