namespace Assets.Content.Scripts.System.ServerProvider.ServerRequest
{
    /// <summary>
    /// A team's final place in a finished season.
    /// </summary>
    public class SeasonTeamsFinalistsData
    {
        public int teamId;
        public int position;
        public int ranking;
    }
}
