// Stand-in for the platform's game services (achievements, scores and leaderboards): everything
// reported is kept in memory on this machine.
using System;
using System.Collections.Generic;

namespace Services {
	public static class GameServices {
		public static Dictionary<string, long> Scores = new Dictionary<string, long>();
		public static Dictionary<string, float> Achievements = new Dictionary<string, float>();

		// A board keeps each player's best.
		public static void ReportScore (string Id, long Value) {
			if (!Scores.ContainsKey(Id) || Scores[Id] < Value) Scores[Id] = Value;
		}

		public static void ReportAchievement (string Id, float Percent) {
			if (!Achievements.ContainsKey(Id) || Achievements[Id] < Percent) Achievements[Id] = Percent;
		}

		// The platform's leaderboard screen: each board with its best score
		public static void ShowLeaderboards () {
			if (Scores.Count == 0) Console.WriteLine("LEADERBOARDS: no board has a score yet");
			foreach (var Board in Scores) Console.WriteLine("LEADERBOARD " + Board.Key + ": " + Board.Value);
		}
	}
}
