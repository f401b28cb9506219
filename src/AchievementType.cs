/// <summary>
/// The statistic an achievement counts; the numbers are the second token of each entry in
/// Resources/AchievementsData/GooglePlayIds.txt.
/// </summary>
public enum AchievementType
{
    ScoredGoals = 0,
    MatchVictories = 1,
    TournamentVictories = 2,
    Participations = 3
}
