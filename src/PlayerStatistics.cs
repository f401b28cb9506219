using System;

/// <summary>
/// The player's lifetime statistics, saved by PlayerStatisticsHandler. A shot is a goal or a miss.
/// </summary>
[Serializable]
public class PlayerStatistics
{
    public int Participations { get; set; }
    public int TournamentVictories { get; set; }
    public int SecondPlaces { get; set; }
    public int MatchVictories { get; set; }
    public int ScoredGoals { get; set; }
    public int Misses { get; set; }
    public int TotalScore { get; set; }
    public int CurrencyCount { get; set; }
    public Tournament CurrentCupTournament { get; set; }

    public int Shots { get { return ScoredGoals + Misses; } }

    /// <summary>
    /// Whole percent of shots scored; 0 before the first shot.
    /// </summary>
    public int Accuracy { get { return Shots == 0 ? 0 : ScoredGoals * 100 / Shots; } }
}
