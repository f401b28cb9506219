/*
 * One shared PlayerStatistics instance is loaded once by InitializeStatisticsData. Every mutator
 * changes it and then writes the whole object to the file. The participation, tournament-victory,
 * match-victory and scored-goal counters also pass their new count to AchievementsHandler after
 * the save. GetPlayerStatistics hands out the same live object, so edits made through it are
 * written only when a mutator next saves.
 */
using Assets.Content.Scripts.Utilities;

/// <summary>
/// Keeps the player's statistics in "/stats.binary", saving after every change. The counted
/// statistics feed the achievements, and the total score feeds the leaderboard.
/// </summary>
public static class PlayerStatisticsHandler
{
    /// <summary>
    /// Starts empty, so calls made before InitializeStatisticsData still have an object to work on.
    /// </summary>
    private static PlayerStatistics _statistics = new PlayerStatistics();

    public static void InitializeStatisticsData()
    {
        // With no file, a fresh record is used, and nothing is written until the first change.
        _statistics = DataManagingUtility<PlayerStatistics>.DataExists(DataFileNames.PlayerStatisticsDataFileName)
            ? DataManagingUtility<PlayerStatistics>.LoadDataWithBinarryFormatter(DataFileNames.PlayerStatisticsDataFileName)
            : new PlayerStatistics();
    }

    public static PlayerStatistics GetPlayerStatistics()
    {
        return _statistics;
    }

    /// <summary>
    /// The tournament of the cup started last; only its save is continued.
    /// </summary>
    public static Tournament GetCurrentCupTournament()
    {
        return _statistics.CurrentCupTournament;
    }

    public static void SetCurrentCupTournament(Tournament tournament)
    {
        _statistics.CurrentCupTournament = tournament;
        Save();
    }

    public static void IncrementParticipations()
    {
        // Pre-increment passes the count that includes this event: 4 participations become 5, and
        // 5 is checked.
        SaveAndParse(AchievementType.Participations, ++_statistics.Participations);
    }

    public static void IncrementTournamentVictories()
    {
        SaveAndParse(AchievementType.TournamentVictories, ++_statistics.TournamentVictories);
    }

    public static void IncrementMatchVictories()
    {
        SaveAndParse(AchievementType.MatchVictories, ++_statistics.MatchVictories);
    }

    public static void IncrementScoredGoals()
    {
        SaveAndParse(AchievementType.ScoredGoals, ++_statistics.ScoredGoals);
    }

    public static void IncrementSecondPlaces()
    {
        // Second places and misses are saved but never checked against achievements.
        _statistics.SecondPlaces++;
        Save();
    }

    public static void IncrementMisses()
    {
        _statistics.Misses++;
        Save();
    }

    public static void IncrementCurrencyCount(int value)
    {
        _statistics.CurrencyCount += value;
        Save();
    }

    /// <summary>
    /// Achievement.Unlock adds its points here.
    /// </summary>
    public static void IncrementTotalScore(int value)
    {
        _statistics.TotalScore += value;
        Save();
        // The leaderboard gets the running total, not the amount just added.
        LeaderBoardHandler.UpdateLeaderBoard(_statistics.TotalScore);
    }

    private static void SaveAndParse(AchievementType achievementType, int value)
    {
        // Saving first puts the new count on disk before any achievement handling runs.
        Save();
        AchievementsHandler.ParseAchievements(achievementType, value);
    }

    private static void Save()
    {
        DataManagingUtility<PlayerStatistics>.SaveDataWithBinarryFormatter(_statistics, DataFileNames.PlayerStatisticsDataFileName);
    }
}
