/// <summary>
/// The offline cups, in the order of the cup selection buttons (UIInputHandler casts the button
/// index). The club world cup list (8 teams) gives a two-round play-off that PlayOffScreen cannot
/// draw, so it has no cup.
/// </summary>
public enum Tournament
{
    ChampionsLeague = 0,
    EuropaLeague = 1,
    CopaLibertadores = 2
}
