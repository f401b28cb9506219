namespace Assets.Content.Scripts.System.ServerProvider.SQLite
{
    /// <summary>
    /// A row of the world player rating.
    /// </summary>
    public class WorldRankings
    {
        public int Position { get; set; }
        public string Name { get; set; }
        public int Ranking { get; set; }
        public int CountryId { get; set; }
    }
}
