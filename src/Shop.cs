/*
 * Shop page that refreshes its contents and 'can be bought' marks when stats change or the page
 * opens. The check is a two-phase broadcast: 'checkCanBeBought0' listeners reset, numNotBought is
 * zeroed, then 'checkCanBeBought' is called. If somethingCanBeBought is true afterwards, both
 * overall marks are shown and 'somethingCanBeBought' is sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Shop:Page {

	public static Shop instance;
	
	public Dictionary<Page,Button> pages;

	public static bool somethingCanBeBought;

	private bool alreadyShown;

	// Use this for initialization
	public override void init () {
		Master.caller.Listen("updateStats",onUpdateStats);
		base.init ();
		// pages is filled only by the delayed init2, so it stays null until then.
		new Action(init2).WaitToDo(2);
	}

 	void init2(){
		pages = new Dictionary<Page, Button>();
		pages.Add(UI.getPage("accessories"),UI.getItem("bt_accessories").GetComponent<Button>());
		pages.Add(UI.getPage("armory"),UI.getItem("bt_armory").GetComponent<Button>());
	}

	void onUpdateStats(){
		Master.caller.Call("updateShop");
		new Action(checkIfSomethingCanBeBought).WaitToDo(0,"updateStats");
	}

	public override void show(bool overrideGroup = false, bool instant = false){
		base.show(overrideGroup,instant);
		Master.caller.Call("updateShop");
		checkIfSomethingCanBeBought();
		Master.caller.Call("updateShopShow");
		// The armory page is shown only on the first show.
		if (!alreadyShown){
			alreadyShown = true;
			UI.getPage("armory").show(false,false);
		}
		// Reopens 'potions' instantly when 'potions2' is showing and the potionTab stat is set.
		if (UI.getPage("potions2").shown && Master.stats.potionTab){
			UI.getPage("potions").show(false,true);
		}
	}

	public static void sectionCanBeBought(string pageName){
		UI.getItem("mark_"+pageName).GetComponent<ShopMark>().show();
	}

	public static void checkIfSomethingCanBeBought(){
		somethingCanBeBought = false;
		Master.caller.Call("checkCanBeBought0");
		ShopItem.numNotBought = 0;
		Master.caller.Call("checkCanBeBought");
		if (somethingCanBeBought){
			UI.getItem("mark_overall1").GetComponent<ShopMark>().show();
			UI.getItem("mark_overall2").GetComponent<ShopMark>().show();
			Master.caller.Call("somethingCanBeBought");
		}
	}
	
}	
