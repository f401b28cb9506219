/*
 * Builds the cup play-off bracket screen from the cup model held by the UI controller. Initialize
 * rebuilds the per-stage list of match view arrays from the play-off view and switches them on. It
 * then fills each stage reached so far with its matches, sets the stage title, lights the stage
 * indicators and shows the player's ranking. The stage list is indexed by the same stage number as
 * the cup's PlayOffStages, so both must match in order and count. Initialize must run before the
 * other methods, since _cup and the list are set only there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Content.Scripts.UI.Common;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Content.Scripts.UI.Screens.Cup.PlayOff
{
    public class PlayOffScreen : MonoBehaviour, IScreen
    {
        [SerializeField]
        private UIController _uiController;

        [Space]
        [SerializeField]
        private RatingBarView _ratingBarView;

        [Space]
        [SerializeField]
        private PlayOffView _playOffView;

        [Space]
        [SerializeField]
        private GameObject[] _stageIndicators;

        private global::Cup _cup;
        /// <summary>
        /// Replaced on every Initialize by FillPlayOffMatchesList; it holds one entry per play-off
        /// stage, first stage first and the final's array last.
        /// </summary>
        private List<MatchView[]> _playOffStageMatchViews = new List<MatchView[]>(4);

        /// <summary>
        /// Order matters: _cup must be read before the list is sized, and the list must be filled
        /// before it is reset or drawn, since every later step reads both.
        /// </summary>
        public void Initialize()
        {
            _cup = _uiController.GetCup;
            FillPlayOffMatchesList();
            SetPlayOffStageViews();
            ResetPlayOffStageViews();
            UpdateCurrentStage();
            UpdatePlayOffView();
            UpdateStageIndicators();
            UpdateRatingBar();
        }

        public void Close()
        {
            _uiController.CloseScreen();
        }

        public void OnBackButtonClicked()
        {
            Close();
            _uiController.ShowScreen(ScreenType.Start);
        }

        private void UpdateRatingBar()
        {
            _ratingBarView.SetRatingValue(_uiController.GetData.PlayerInformation.Ranking, string.Empty);
        }

        private void UpdateCurrentStage()
        {
            if (_cup.NextMatchIsFinal)
            {
                _playOffView.SetCurrentStageInfo("FINAL");
                return;
            }

            // With four stages 0 gives "1 / 8", 1 gives "1 / 4", 2 gives "1 / 2"; with three, 0 gives
            // "1 / 4". Mathf.Pow returns a float, so the text relies on whole powers of two
            // formatting without decimals.
            _playOffView.SetCurrentStageInfo($"PLAY OFF 1 / {Mathf.Pow(2, (_cup.PlayOffStages.Length - 1 - _cup.CurrentPlayOffStage))}");
        }

        /// <summary>
        /// Walks every stage array except the last list entry, which SetPlayOffStageViews always
        /// fills with the final's views, so the final's views are not reset here.
        /// </summary>
        private void ResetPlayOffStageViews()
        {
            for (int i = 0; i < _playOffStageMatchViews.Count - 1; i++)
            {
                for (int j = 0; j < _playOffStageMatchViews[i].Length; j++)
                {
                    _playOffStageMatchViews[i][j].Reset();
                }
            }
        }

        /// <summary>
        /// Draws stages 0 through the current stage inclusive; stages after the current one are not
        /// drawn.
        /// </summary>
        private void UpdatePlayOffView()
        {
            for (int i = 0; i <= _cup.CurrentPlayOffStage; i++)
            {
                UpdatePlayOffStageView(_playOffStageMatchViews[i], _cup.PlayOffStages[i].Matches, i);
            }
        }

        /// <summary>
        /// Models are indexed by the view index, so each stage must hold at least as many matches
        /// as it has views; a stage with exactly one match is treated as the final.
        /// </summary>
        private void UpdatePlayOffStageView(
            IList<MatchView> matchViews, IList<Match<Team>> matchModels, int currentStage)
        {
            for (int i = 0; i < matchViews.Count; i++)
            {
                UpdateMatchInPlayOffView(matchViews[i], matchModels[i], currentStage, matchModels.Count == 1);
            }
        }

        /// <summary>
        /// Scores are written only for stages already passed, where the stage is below the current
        /// one, and the user's team is highlighted only outside the final; icons, result and mask
        /// are set for every match.
        /// </summary>
        private void UpdateMatchInPlayOffView(MatchView matchView, Match<Team> matchModel, int currentStage, bool isFinal)
        {
            if (isFinal)
            {
                matchView.Initialize(matchModel, true);
            }
            else
            {
                matchView.Initialize(matchModel, true);
                if (currentStage != _cup.CurrentPlayOffStage)
                {
                    matchView.SetHomeScore(matchModel.HomeScore);
                    matchView.SetGuestScore(matchModel.GuestScore);
                }

                HighlightUserTeamInMatch(matchView, matchModel);
            }

            matchView.SetHomeTeamIcon(_uiController.GetContentProvider.GetTeamIcon(matchModel.HomeTeam.TeamId));
            matchView.SetGuestTeamIcon(_uiController.GetContentProvider.GetTeamIcon(matchModel.GuestTeam.TeamId));
            matchView.SetMatchResult(matchModel.Result);
            matchView.SetMask(matchModel.Result);
        }

        /// <summary>
        /// Both checks run independently: background 0 marks the home side and background 1 marks
        /// the guest side, whichever side holds the user's team.
        /// </summary>
        private void HighlightUserTeamInMatch(MatchView matchView, Match<Team> match)
        {
            if (match.HomeTeam.TeamId == _cup.UserTeam.TeamId)
            {
                matchView.HighlightBackground(0);
            }

            if (match.GuestTeam.TeamId == _cup.UserTeam.TeamId)
            {
                matchView.HighlightBackground(1);
            }
        }

        /// <summary>
        /// Tournament types ranked above Ucl32Teams get an extra first stage, giving four arrays
        /// instead of three; the order they are added here is the order UpdatePlayOffView pairs
        /// with PlayOffStages.
        /// </summary>
        private void SetPlayOffStageViews()
        {
            if (_cup.CupFeatures.TournamentType > TournamentType.Ucl32Teams)
            {
                _playOffStageMatchViews.Add(_playOffView.FirstPlayOffStageMatchViews);
            }

            _playOffStageMatchViews.Add(_playOffView.SecondPlayOffStageMatchViews);
            _playOffStageMatchViews.Add(_playOffView.QuaterFinalMatchViews);
            _playOffStageMatchViews.Add(_playOffView.FinalMatchView);
            ActivatePlayOffMatchViews();
        }

        /// <summary>
        /// Every match view of every stage is switched on, including stages not reached yet.
        /// </summary>
        private void ActivatePlayOffMatchViews()
        {
            _playOffStageMatchViews.ForEach(v =>
            {
                v.ToList().ForEach(k => k.gameObject.SetActive(true));
            });
        }

        /// <summary>
        /// Starts a fresh list sized for the cup's stage count, so repeated Initialize calls do not
        /// append onto the previous stages.
        /// </summary>
        private void FillPlayOffMatchesList()
        {
            _playOffStageMatchViews = new List<MatchView[]>(_cup.CupFeatures.PlayOffStagesCount);
        }

        /// <summary>
        /// Lights one indicator for the final, or a mirrored pair otherwise. With five indicators
        /// and four stages, stage 0 lights 0 and 3, stage 1 lights 1 and 2, stage 2 lights 2 and 1,
        /// and stage 3, the last, lights only 4. A stage past the last indicator index leaves all
        /// indicators off.
        /// </summary>
        private void UpdateStageIndicators()
        {
            ResetStageIndicators();
            int currentPlayOffStage = _cup.CurrentPlayOffStage;
            if (currentPlayOffStage > _stageIndicators.Length - 1)
            {
                return;
            }

            if (currentPlayOffStage == _cup.PlayOffStages.Length - 1)
            {
                _stageIndicators[_stageIndicators.Length - 1].SetActive(true);
            }
            else
            {
                _stageIndicators[currentPlayOffStage].SetActive(true);
                _stageIndicators[_stageIndicators.Length - currentPlayOffStage - 2].SetActive(true);
            }
        }

        private void ResetStageIndicators()
        {
            foreach (GameObject indicator in _stageIndicators)
            {
                indicator.SetActive(false);
            }
        }
    }
}
