using System.Collections.Generic;
using Assets.Content.Scripts.System.ServerProvider.ServerRequest;
using Assets.Content.Scripts.System.ServerProvider.SQLite;

namespace Assets.Content.Scripts.System.ServerProvider
{
    /// <summary>
    /// Requests the game sends to the server. Each answer arrives through the matching
    /// EventsHolder response event.
    /// </summary>
    public interface IServerProviderGameLogick
    {
        void ChangeCountry(int countryId);

        /// <summary>
        /// Each entry adds its points to that team and to the player's own ranking.
        /// </summary>
        void SetRankings(List<TeamRanking> rankings);

        void SetPlayerStatistic(PlayerStatistic playerStatistic);
    }
}
