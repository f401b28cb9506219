/*
 * Works out match and cup rewards from fixed tables and reports each one as a single ranking entry
 * for the player's team through the application's server provider. ProceedMatchReward sets
 * CurrentBet from the current bet level. IncreaseMatchReward then multiplies that bet by
 * CurrentIncreasingFactor, sends the result, and resets the bet to the first table entry.
 */
using System.Collections.Generic;
using Assets.Content.Scripts.System.ServerProvider.ServerRequest;
using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.System;

namespace Assets.Content.Scripts.Core.RewardSystem
{
    public static class RewardSystem
    {
        public static MatchBetLevel CurrentMatchBetLevel { get; set; }
        public static int CurrentIncreasingFactor { get; set; }
        public static int CurrentBet { get; private set; }
        public static readonly int CupReward;

        private static int[] _matchBets;
        private static int[] _inreasingFactors;

        static RewardSystem()
        {
            _matchBets = new[] {10, 20, 30};
            _inreasingFactors = new[] {2, 3, 5, 7};
            CupReward = 100;
            CurrentMatchBetLevel = MatchBetLevel.First;
            CurrentIncreasingFactor = _inreasingFactors[0];
        }

        public static void ProceedMatchReward(MatchResult result)
        {
            // The bet level's integer value indexes {10, 20, 30}, so it must be 0 to 2.
            CurrentBet = _matchBets[(int) CurrentMatchBetLevel];
            SendRewardToServer(CurrentBet);
        }

        public static void ProceedCupReward(int level)
        {
           // The cup reward scales with the level: level 3 sends 300.
           SendRewardToServer(CupReward * (level));
        }
        
        public static void IncreaseMatchReward()
        {
            // Example: a bet of 20 with a factor of 3 sends 60, after which CurrentBet becomes 10.
            CurrentBet *= CurrentIncreasingFactor;
            SendRewardToServer(CurrentBet);
            CurrentBet = _matchBets[0];
        }

        private static void SendRewardToServer(int reward)
        {
            var rankings = new List<TeamRanking>();
            var ranking = new TeamRanking() {ranking = reward, teamId = Singleton<ApplicationController>.Instance.PvPTeamsManager.MyTeamId};
            rankings.Add(ranking);
            Singleton<ApplicationController>.Instance.ServerProvider.SetRankings(rankings);
        }
    }
}
