using System;
using System.Collections.Generic;
using Assets.Content.Scripts.System.ServerProvider.ServerRequest;
using Assets.Content.Scripts.System.ServerProvider.SQLite;
using UnityEngine;

namespace Assets.Content.Scripts.System.ServerProvider
{
    /// <summary>
    /// The game data downloaded from the server, filled by ServerProviderMainController. The
    /// seasons run oldest first with the running one last; the finalists are keyed by SeasonId.
    /// </summary>
    public class DataBaseHolder : MonoBehaviour
    {
        public PlayerInformation PlayerInformation { get; set; }
        public List<TeamsRankings> TeamsList { get; set; }
        public List<CountrysList> CountrysList { get; set; }
        public List<CountryRankings> CountrysRankings { get; set; }
        public List<WorldRankings> WorldRankings { get; set; }
        public List<PlayerStatistic> PlayerStatistic { get; set; }
        public List<AllSeasonsInfo> AllSeasonsInfo { get; set; }
        public TimeSpan SeasonEndTime { get; set; }

        /// <summary>
        /// True when the last season has ended and the player has not yet seen its results.
        /// </summary>
        public bool SeasonEnd { get; set; }

        public Dictionary<int, SeasonPlayersFinalistsData[]> SeasonPlayersFinalists { get; set; }
        public Dictionary<int, List<SeasonTeamsFinalistsData>> SeasonTeamsFinalists { get; set; }

        /// <summary>
        /// Localised texts by key, for ApplicationController.Language.
        /// </summary>
        public Dictionary<string, string> Languages { get; set; }

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Empties every container; also used to drop a boot download that failed halfway.
        /// </summary>
        public void Initialize()
        {
            PlayerInformation = new PlayerInformation();
            TeamsList = new List<TeamsRankings>();
            CountrysList = new List<CountrysList>();
            CountrysRankings = new List<CountryRankings>();
            WorldRankings = new List<WorldRankings>();
            PlayerStatistic = new List<PlayerStatistic>();
            AllSeasonsInfo = new List<AllSeasonsInfo>();
            SeasonEndTime = TimeSpan.Zero;
            SeasonEnd = false;
            SeasonPlayersFinalists = new Dictionary<int, SeasonPlayersFinalistsData[]>();
            SeasonTeamsFinalists = new Dictionary<int, List<SeasonTeamsFinalistsData>>();
            Languages = new Dictionary<string, string>();
        }
    }
}
