// Stand-in for the Google Play Games plug-in (a sign-in and games service, not rebuilt): Activate makes it
// Social.Active; authenticating signs in a local player; scores, achievement progress and saved games are
// kept in memory; the Show...UI calls print what they would show.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }

		/// <summary>
		/// Sign-in here always succeeds and reports true; the real plug-in signs in through Google
		/// Play services, which can fail or be cancelled and then reports false.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("Google Play Games: signed in as the local player");
			callback?.Invoke(true);
		}
	}

	public class PlayGamesAchievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100; } }
		public DateTime lastReportedDate { get; internal set; }
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform instance;
		private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		private readonly Dictionary<string, PlayGamesAchievement> achievements = new Dictionary<string, PlayGamesAchievement>();

		static PlayGamesPlatform()
		{
			Engine.OnReset(() => instance = null);
		}

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		/// <summary>Best score of each leaderboard, kept in memory.</summary>
		public Dictionary<string, long> Scores { get; } = new Dictionary<string, long>();

		public ILocalUser localUser { get { return user; } }
		public ISavedGameClient SavedGame { get; } = new SavedGameClient();

		public void SignOut()
		{
			user.authenticated = false;
			Debug.Log("Google Play Games: signed out");
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(user.authenticated ? achievements.Values.Cast<IAchievement>().ToArray() : new IAchievement[0]);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!user.authenticated) { callback?.Invoke(false); return; }
			if (!achievements.TryGetValue(achievementID, out PlayGamesAchievement a))
				achievements[achievementID] = a = new PlayGamesAchievement { id = achievementID };
			a.percentCompleted = Math.Max(a.percentCompleted, progress);
			a.lastReportedDate = DateTime.Now;
			Debug.Log("Google Play Games: achievement " + achievementID + " at " + a.percentCompleted + "%");
			callback?.Invoke(true);
		}

		public void ReportScore(long score, string board, string metadata, Action<bool> callback)
		{
			if (!user.authenticated) { callback?.Invoke(false); return; }
			Scores[board] = Scores.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
			Debug.Log("Google Play Games: score " + score + " on leaderboard " + board);
			callback?.Invoke(true);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Google Play Games UI: achievements " + string.Join(", ", achievements.Values.Select(a => a.id + " " + a.percentCompleted + "%")));
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Scores.TryGetValue(leaderboardId ?? string.Empty, out long best);
			Debug.Log("Google Play Games UI: leaderboard " + leaderboardId + ", best score " + best);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork }
}
