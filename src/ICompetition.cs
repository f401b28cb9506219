/// <summary>
/// What the match and the result screens read from the competition being played.
/// </summary>
public interface ICompetition
{
    Team UserTeam { get; }
    Match<Team> CurrentUserMatch { get; }
    CompetitionStatistics Statistics { get; }
    CupFeatures Features { get; }

    /// <summary>
    /// True from the competition's "play" until the menu loads again, so the match scene plays
    /// CurrentUserMatch.
    /// </summary>
    bool UserMatchInProgress { get; }

    /// <summary>
    /// Clears the progress only (safe to repeat); the features and the user's team stay.
    /// </summary>
    void DeleteCompetition();
    void SetCompetitionResult(TournamentResult result);
    void SaveCompetitionFeatures();
}
