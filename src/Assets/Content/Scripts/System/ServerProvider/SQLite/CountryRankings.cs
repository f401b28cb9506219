namespace Assets.Content.Scripts.System.ServerProvider.SQLite
{
    /// <summary>
    /// A row of the player rating within the player's country.
    /// </summary>
    public class CountryRankings
    {
        public int Position { get; set; }
        public string Name { get; set; }
        public int Ranking { get; set; }
    }
}
