namespace Assets.Content.Scripts.System.ServerProvider.ServerRequest
{
    /// <summary>
    /// A player's final place in a finished season.
    /// </summary>
    public class SeasonPlayersFinalistsData
    {
        public int countryId;
        public string playerName;
        public int position;
        public int ranking;
    }
}
