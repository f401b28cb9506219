/*
 * Pairs two PvP players' info with a match whose home and guest teams are looked up by each
 * player's team id in the application's PvP teams manager.
 */
using Assets.Content.Scripts.Core.PvP.Player;
using Assets.Content.Scripts.System;

using System;

namespace Assets.Content.Scripts.Core.PvP.Core {
    [Serializable]
    public class PvPMatch : global::Match<Team> {
        private static PvPMatch _emptyPvPMatch;
        /// <summary>
        /// Built on first access with zeroed player info and reused after that; building it still
        /// looks up team id 0 through the teams manager.
        /// </summary>
        public static PvPMatch EmptyPvPMatch =>
            _emptyPvPMatch ?? (_emptyPvPMatch = new PvPMatch(new PvPPlayerInfo(string.Empty, 0, 0, 0), new PvPPlayerInfo(string.Empty, 0, 0, 0)));

        public PvPPlayerInfo HomePlayerInfo { get; private set; }
        public PvPPlayerInfo GuestPlayerInfo { get; private set; }

        public PvPMatch(PvPPlayerInfo homePlayerInfo, PvPPlayerInfo guestPlayerInfo) {
            HomePlayerInfo = homePlayerInfo;
            GuestPlayerInfo = guestPlayerInfo;
            HomeTeam = Singleton<ApplicationController>.Instance.PvPTeamsManager.GetTeam(homePlayerInfo.TeamId);
            GuestTeam = Singleton<ApplicationController>.Instance.PvPTeamsManager.GetTeam(guestPlayerInfo.TeamId);
        }
    }
}
