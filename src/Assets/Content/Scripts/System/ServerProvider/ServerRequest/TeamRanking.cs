namespace Assets.Content.Scripts.System.ServerProvider.ServerRequest
{
    /// <summary>
    /// Rating points to add to a team, as sent to the server (and its new total in the answer).
    /// </summary>
    public class TeamRanking
    {
        public int ranking;
        public int teamId;
    }
}
