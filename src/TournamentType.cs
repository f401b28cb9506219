/// <summary>
/// Play-off layout, ordered by size. Ucl32Teams has three knockout rounds (8 teams); a larger type
/// has one more first round (16 teams), as PlayOffScreen draws them.
/// </summary>
public enum TournamentType
{
    Ucl32Teams = 0,
    RoundOf16 = 1
}
