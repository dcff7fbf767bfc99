/*
 * Sends scores to a Google Play Games leaderboard and opens it for the local user. When the
 * leaderboard is requested without a signed-in user, it logs in first and reopens the leaderboard
 * once login succeeds.
 */
using GooglePlayGames;
using System;
using UnityEngine;

public class LeaderboardsController : MonoBehaviour
{

    public string androidLeaderboardId;
    public string iosLeaderboardId;

    public void SubmitScore(int score, string metadata, Action<bool> callback)
    {
        // Returns without ever calling callback when no user is signed in.
        if (!Social.localUser.authenticated)
            return;

        PlayGamesPlatform.Instance.ReportScore(score, androidLeaderboardId, metadata, callback);
    }

    public void ShowLeaderboard()
    {
        if (!Social.localUser.authenticated)
        {
            Game.Social.LogIn(LoginHandler);
            return;
        }

        Debug.Log("Show leaderboard");
        PlayGamesPlatform.Instance.ShowLeaderboardUI(androidLeaderboardId);
    }

    private void LoginHandler(bool success)
    {
        if (success)
        {
            ShowLeaderboard();
        }
    }

}
