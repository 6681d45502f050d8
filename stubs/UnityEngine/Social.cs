// Stand-in for the Unity engine's sign-in service (UnityEngine.SocialPlatforms): never signed in; screens print one line.
using System;

namespace UnityEngine.SocialPlatforms {
	public enum TimeScope { Week }

	public interface IAchievement {
		void ReportProgress(Action<bool> callback);
		bool completed { get; }
		bool hidden { get; }
		string id { get; set; }
		DateTime lastReportedDate { get; }
		double percentCompleted { get; set; }
	}

	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}

	class LocalUser : ILocalUser {
		/// <summary>
		/// This reports failure at once, where Unity would ask the platform's sign-in service
		/// first.
		/// </summary>
		public void Authenticate(Action<bool> callback) { callback(false); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter {
	public class GameCenterPlatform {
		public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) { Console.WriteLine("leaderboard: " + leaderboardID); }
	}
}

namespace UnityEngine {
	using UnityEngine.SocialPlatforms;

	public static class Social {
		public static ILocalUser localUser { get; } = new LocalUser();
		public static void LoadAchievements(Action<IAchievement[]> callback) { callback(new IAchievement[0]); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
		public static void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
		public static void ShowAchievementsUI() { Console.WriteLine("achievements"); }
	}
}
