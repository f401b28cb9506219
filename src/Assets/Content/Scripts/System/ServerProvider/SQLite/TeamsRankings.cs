namespace Assets.Content.Scripts.System.ServerProvider.SQLite
{
    /// <summary>
    /// One team with its rating points. Difficulty runs from 1 to 10.
    /// </summary>
    public class TeamsRankings
    {
        public int TeamId { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public int Difficulty { get; set; }
        public int Ranking { get; set; }
    }
}
