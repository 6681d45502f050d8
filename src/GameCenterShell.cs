/*
 * Wraps the Unity Social API for achievements and leaderboards. Authenticating loads the
 * platform's achievements into translator, keyed by platform id, and links maps in-game names to
 * those ids, so achievements must be linked before any call that looks one up by name. Every
 * public method except linkAchievement and BeginGameCenter checks userAuthenticated first and
 * returns early, or returns null, when it is false. Progress reports are skipped when the cached
 * value is already high enough.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;


public class GameCenterShell {

	static Dictionary<string, IAchievement> translator = new Dictionary<string, IAchievement> ();
	static Dictionary<string, string> links = new Dictionary<string, string> ();

	public static void BeginGameCenter(){
		AuthenticateUser ();
	}

	public static bool userAuthenticated {
		get {
			return false;
		}
	}

	static void Authentified (bool success) {

		if (success) {
			LoadAchievements ();
		}
	}

	public static void AuthenticateUser(Action<bool> onAuthentified = null){
		
		if(onAuthentified == null){
			// With no callback given, Authentified is used, and it loads the achievements only on
			// success.
			onAuthentified = Authentified;
		}

		if (!userAuthenticated) {
		
			Social.localUser.Authenticate (onAuthentified);
		
		}
	}

	public static void ShowAchievementUI() {
		
		if (!userAuthenticated) {
			return ;
		}
		
		Social.ShowAchievementsUI();
		
	}
	
	static void LoadAchievements() {

		Social.LoadAchievements (achievementsLoaded);
	}

	public static void linkAchievement(string ingameName, string gameCenterName = null){
		if(gameCenterName == null){
			gameCenterName = ingameName;
		}
		// Linking the same in-game name twice throws, because Dictionary.Add rejects duplicate
		// keys.
		links.Add (ingameName, gameCenterName);
	}
	
	/// <summary>
	/// Rebuilds the cache from the platform's list, then raises AchievementSocialPlatformReady and
	/// re-checks achievements; duplicate ids in the list would make Add throw.
	/// </summary>
	static void achievementsLoaded (IAchievement[] achievements){

		translator.Clear ();

		foreach (IAchievement a in achievements) {
			translator.Add(a.id, a);
		}
		
		MissionMaster.caller.Call ("AchievementSocialPlatformReady");
		
		MissionMaster.retroCheckAchievements ();
	}
	
	public static IAchievement getAchievement(string achName){
		if (!userAuthenticated) {
			return null;
		}
		
		return translator [links [achName]];
	}

	public static void setAchievementProgress(string achName, float percent){
		// percent arrives as a 0 to 1 fraction and is scaled to 0 to 100, so 0.25 becomes 25; a
		// value of 0 is never reported.
		percent *= 100;

		if (!userAuthenticated || percent == 0) {
			return;
		}

		// Example: a cached 50 and a new 25 returns here, so progress is never reported lower than
		// the cache. Any achName that was never linked makes the lookup throw.
		if (translator.ContainsKey (links [achName]) && translator [links [achName]].percentCompleted >= percent) {
			return;
		}

		Social.ReportProgress(links[achName], percent, AchievementProgressSent );
		// The cache is updated right after reporting, without waiting for the callback, so an
		// identical later call is not sent again; ids missing from the platform list get a
		// FakeOnlineAchievement entry.
		if (!translator.ContainsKey (links [achName])) {
			translator.Add(links [achName], new FakeOnlineAchievement(links [achName], percent));
		} else {
			translator [links [achName]].percentCompleted = percent;
		}
	}

	public static void achievementComplete(string achName){
		if (!userAuthenticated) {
			return;
		}

		// Unlike setAchievementProgress, this does not update the cache after reporting 100.
		if (translator != null && translator.ContainsKey (links [achName]) && translator [links [achName]].percentCompleted >= 100) {
			return;
		}

		Social.ReportProgress(links [achName], 100f, AchievementProgressSent );
	}

	static void AchievementProgressSent (bool obj)
	{
		//nothing
	}


	public static void seeHighscores (string id){
		if (!userAuthenticated) {
			return ;
		}

		Debug.Log ("see scores " + id);

		GameCenterPlatform.ShowLeaderboardUI(id, TimeScope.Week);
	}

	public static void submitScore(float score, string id){
		if (!userAuthenticated) {
			return ;
		}

		// The cast drops the fractional part, so 12.9 is reported as 12.
		Social.ReportScore ((Int64)score, id, scoreSent );
	}

	static void scoreSent(bool obj){
		//nothing
	}
}

/// <summary>
/// Local IAchievement that only holds an id and a percent, so setAchievementProgress can cache
/// progress for ids the platform did not list; completed stays false and ReportProgress does
/// nothing.
/// </summary>
class FakeOnlineAchievement : IAchievement {

	string _id;
	bool _completed;
	double _percent ;

	public FakeOnlineAchievement(string id, double percent){
		_id = id;
		_percent = percent;
	}

	#region IAchievement implementation
	public void ReportProgress (Action<bool> callback)
	{
		//nothing
	}
	public bool completed {
		get {
			return _completed;
		}
	}
	public bool hidden {
		get {
			return false;
		}
	}
	public string id {
		get {
			return _id;
		}
		set {
			_id = value;
		}
	}
	public DateTime lastReportedDate {
		get {
			return new DateTime();
		}
	}
	public double percentCompleted {
		get {
			return _percent;
		}
		set {
			_percent = value;
		}
	}
	#endregion




}
