/*
 * Reports scores to one leaderboard through Unity's Social API and logs whether each report
 * succeeded. It opens the platform leaderboard UI only for an authenticated user.
 */
using UnityEngine;

public static class LeaderBoardHandler
{
    private const string LeaderBoardId = "YOUR_LEADERBOARD_ID";

    public static void UpdateLeaderBoard(int value)
    {
        Social.ReportScore(value, LeaderBoardId, result =>
            {
                GameLogger.WriteLog(result ? "Reported achievement" : "Failed to report achievement");
            }
        );
    }

    public static void ShowLeaderBoardUI()
    {
        if (!Social.localUser.authenticated)
            return;
        Social.ShowLeaderboardUI();
    }
}
