/// <summary>
/// The integer value is the rating-points multiplier of a finished match.
/// </summary>
public enum MatchResult
{
    None = 0,
    Lose = 1,
    Won = 2,
    Draw = 3
}
