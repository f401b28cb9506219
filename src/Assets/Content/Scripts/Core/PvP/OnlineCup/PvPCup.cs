/*
 * Runs a four-match knockout cup and keeps its progress in a binary file between sessions.
 * Initialize either resumes the saved cup or builds a new one. Each finished match then goes
 * through ProceedPvPMatch, which records it at the current index, sets the status to Lose or Won
 * and, on a win, advances the index. ResetPvPCup starts the next cup: one level higher when
 * qualified, otherwise at the same level. The level sets the reward. The status is held only in
 * memory and is not part of the saved parameters.
 */
using Assets.Content.Scripts.Core.PvP.Core;
using UnityEngine;
using Assets.Content.Scripts.Utilities;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.Core.RewardSystem;

namespace Assets.Content.Scripts.Core.PvP.OnlineCup
{
    public class PvPCup : MonoBehaviour
    {
        private const string PvPCupDataFileName = "/pvp_cup_data";
        private const int PvPMatchesCount = 4;

        public PvPCupParameters PvPCupParameters { get; private set; }
        public PvPCupStatusCode PvPCupStatus { get; private set; }
        /// <summary>
        /// The reward grows linearly with level: at level 3 this is three times CupReward, and
        /// NextCupReward is four times.
        /// </summary>
        public int CurrentCupReward => RewardSystem.RewardSystem.CupReward * PvPCupParameters.Level;
        public int NextCupReward => RewardSystem.RewardSystem.CupReward * (PvPCupParameters.Level + 1);
        public PvPMatch CurrentPvPMatch => PvPCupParameters.PvPMatches[PvPCupParameters.CurrentPvPMatchIndex];
        /// <summary>
        /// At index 0 there is no earlier match, so the current one is returned instead.
        /// </summary>
        public PvPMatch PreviousPvPMatch => (PvPCupParameters.CurrentPvPMatchIndex - 1 >= 0) ? PvPCupParameters.PvPMatches[PvPCupParameters.CurrentPvPMatchIndex - 1] : PvPCupParameters.PvPMatches[PvPCupParameters.CurrentPvPMatchIndex];


        /// <summary>
        /// With no save file, PvPCupParameters is still null here, so the new cup starts at level
        /// 1.
        /// </summary>
        public void Initialize()
        {
            if (PvPCupExists())
            {
                ContinuePvPCup();
                return;
            }
            ResetPvPCup(false);
        }

        public void ResetPvPCup(bool qualified) => StartNewPvPCup(qualified);

        public void ProceedPvPMatch(Match<Team> targetPvPMatch)
        {
            // This must run before the index moves, so the result lands in the slot of the match
            // just played.
            InitializeLastPvPMatch(targetPvPMatch);
            
            GameLogger.WriteLog("CUP MATCH PROCEEDED! Current match index: " + PvPCupParameters.CurrentPvPMatchIndex);
            if(targetPvPMatch.Result == MatchResult.Lose)
            {
                ProceedDefeat();
                return;
            }
            // The last index is PvPMatchesCount - 1, which is 3 for four matches. A win there
            // finishes the cup. Every win advances the index, the final's past the last match,
            // where the cup screen shows the champion.
            if(PvPCupParameters.CurrentPvPMatchIndex == (PvPCupParameters.PvPMatchesCount-1))
            {
                ProceedVictory();
            }
            // A loss returns before this point, so neither the recorded lost match nor any index
            // change is saved.
            PvPCupParameters.CurrentPvPMatchIndex++;
            SavePvPCupParameters();
        }

        public void ReversePreviousMatch()
        {
            // Only the in-memory status changes. The index and the recorded matches are kept, and
            // saving writes the same parameters back.
            PvPCupStatus = PvPCupStatusCode.InProgress;
            SavePvPCupParameters();
        }

        private void StartNewPvPCup(bool qualified)
        {           
            if (qualified)
            {
                UpgradeCup();
                return;
            }
            StartCupFromScratch();
            GameLogger.WriteLog("NEW CUP HAVE BEEN STARTED!");
        }

        /// <summary>
        /// A cup saved past its last match was won and still waits for its level rise. A load that
        /// gives null starts a new cup.
        /// </summary>
        private void ContinuePvPCup()
        {
            LoadPvPCupParameters();
            // ResetPvPCup assigns new parameters, so the check below then sees index 0.
            if (PvPCupParameters == null)
                ResetPvPCup(false);
            // The status is not saved, so a won cup is recognised again from an index one past the
            // last match, which is 4.
            if (PvPCupParameters.CurrentPvPMatchIndex == PvPMatchesCount)
            {
                PvPCupStatus = PvPCupStatusCode.Won;
            }
        }

        private void ProceedDefeat()
        {
            GameLogger.WriteLog("YOU ARE KICKED OFF!");
            PvPCupStatus = PvPCupStatusCode.Lose;
        }

        private void ProceedVictory()
        {
            GameLogger.WriteLog("YOU ARE A CUP WINNER!");
            PvPCupStatus = PvPCupStatusCode.Won;
            // The reward uses the level the cup was played at, before any upgrade raises it.
            RewardSystem.RewardSystem.ProceedCupReward(PvPCupParameters.Level);
        }

        private void UpgradeCup()
        {
            // The level is read before ResetCup replaces the parameters with a new object whose
            // Level is 0; level 2 becomes 3.
            int cupBaseLevel = PvPCupParameters.Level;

            ResetCup();
            PvPCupParameters.Level = ++cupBaseLevel;

            // This second save stores the raised level, since ResetCup has already saved with
            // Level 0.
            SavePvPCupParameters();
        }

        private void StartCupFromScratch()
        {
            if (PvPCupParameters == null)
                PvPCupParameters = new PvPCupParameters() { Level = 1 };
  
            // The current level is kept across the reset the same way as in UpgradeCup, but it is
            // not raised.
            int cupBaseLevel = PvPCupParameters.Level;
            
            ResetCup();
            PvPCupParameters.Level = cupBaseLevel;

            SavePvPCupParameters();
        }

        private void ResetCup()
        {
            // The new object starts with index 0 and Level 0; the callers restore the level
            // afterwards.
            PvPCupParameters = new PvPCupParameters();
            
            PvPCupStatus = PvPCupStatusCode.InProgress;
            CreateEmptyPvPMathes(PvPMatchesCount);
            SavePvPCupParameters();
        }

        private void InitializeLastPvPMatch(Match<Team> lastPvPMatch)
        {
            // Both players come from the current lobby, so the lobby of the finished match must
            // still be set when this runs.
            PvPCupParameters.PvPMatches[PvPCupParameters.CurrentPvPMatchIndex] = new PvPMatch(ApplicationController.Instance.PvPMatchLobby.MyPlayerInfo, ApplicationController.Instance.PvPMatchLobby.OpponentPlayerInfo);
            PvPCupParameters.PvPMatches[PvPCupParameters.CurrentPvPMatchIndex].SimulateMatch(lastPvPMatch.Result, lastPvPMatch.HomeScore, lastPvPMatch.GuestScore);
        }

        private void CreateEmptyPvPMathes(int matchesCount)
        {
            PvPCupParameters.PvPMatches = new PvPMatch[matchesCount];
            for (int i = 0; i < PvPCupParameters.PvPMatches.Length; i++)
                PvPCupParameters.PvPMatches[i] = PvPMatch.EmptyPvPMatch;
        }

        private void DeletePvPCup() => DataManagingUtility<PvPCupParameters>.ClearData(PvPCupDataFileName);

        private bool PvPCupExists() => DataManagingUtility<PvPCupParameters>.DataExists(PvPCupDataFileName);
        
        /// <summary>
        /// The exists, load and clear helpers all use this same file name, so they act on one saved
        /// cup.
        /// </summary>
        private void SavePvPCupParameters() => DataManagingUtility<PvPCupParameters>.SaveDataWithBinarryFormatter(PvPCupParameters, PvPCupDataFileName);

        /// <summary>
        /// Gives null if the load does; an empty or unreadable file throws.
        /// </summary>
        private void LoadPvPCupParameters() => PvPCupParameters = DataManagingUtility<PvPCupParameters>.LoadDataWithBinarryFormatter(PvPCupDataFileName);
    }
}
