// Stand-in for the game services plugin (sign-in, leaderboards, achievements; not the plugin or
// the services): always signed in, prints each score sent and keeps the unlocked achievements.
using System.Collections.Generic;
using UnityEngine;

namespace GameNetworking
{
	public class GameNetwork
	{
		public static readonly GameNetwork Instance = new GameNetwork();
		public bool IsInitialized() { return true; }
	}

	public class GameNetworkingBehaviour
	{
		public static readonly GameNetworkingBehaviour Instance = new GameNetworkingBehaviour();
		private readonly string[] achievementIds = { "achievement_0", "achievement_1", "achievement_2", "achievement_3", "achievement_4", "achievement_5" };

		public string GetMainLeaderboardId() { return "leaderboard_main"; }
		public string GetAchievementId(int index) { return achievementIds[index]; }
	}

	public class Leaderboard
	{
		public static readonly Leaderboard Instance = new Leaderboard();

		public void SendScore(string leaderboardId, int score)
		{
			Debug.Log("[leaderboard] " + leaderboardId + ": " + score);
		}
	}

	public class Achievement
	{
		public static readonly Achievement Instance = new Achievement();
		private readonly HashSet<string> unlocked = new HashSet<string>();

		public bool GetAchievementUnlocked(string achievementId) { return unlocked.Contains(achievementId); }

		public void Unlock(string achievementId)
		{
			Debug.Log("[achievement] unlocked " + achievementId);
			unlocked.Add(achievementId);
		}
	}
}
