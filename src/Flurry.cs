/*
 * Every method body is empty, so analytics calls return at once and nothing is recorded.
 */
using UnityEngine;
using System.Collections.Generic;

public class Flurry {
	
	static Dictionary<string,string> dict;
	
	public static void addParam(string key, string value){
		
	}

	public static void startSession(string apiKey,bool initializeAds = false, bool enableTestAds=false){
		
	}

	public static void endSession(){
		
	}

	public static void logEvent(string eventName, bool isTimed = false){
		
	}

	public static void endTimedEvent(string eventName){
		
	}
	
}
