namespace Assets.Content.Scripts.Core.PvP.Common
{
    /// <summary>
    /// Declaration order is the value and the tournament toggle's index.
    /// </summary>
    public enum PvPTeamTournamentCode
    {
        All = 0,
        ClubWorldCup = 1,
        ChampionsLeague = 2,
        EuropaLeague = 3,
        CopaLibertadores = 4
    }
}
