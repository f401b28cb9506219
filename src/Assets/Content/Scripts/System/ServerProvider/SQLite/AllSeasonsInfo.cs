namespace Assets.Content.Scripts.System.ServerProvider.SQLite
{
    /// <summary>
    /// One season. Start and End are date texts such as "2016-09-20 15:32:59.0000000".
    /// </summary>
    public class AllSeasonsInfo
    {
        public int SeasonId { get; set; }
        public string Name { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
    }
}
