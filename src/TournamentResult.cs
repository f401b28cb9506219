/// <summary>
/// Best result reached in a tournament. Inside UI.Screens.* write global::TournamentResult, as a
/// namespace of that name exists there.
/// </summary>
public enum TournamentResult
{
    None = 0,
    Silver = 1,
    Gold = 2
}
