/*
 * Warning shown before a new league replaces the current one: it shows the cup's current stage,
 * the user's next match and the player's ranking. Initialize takes the cup from UIController; in
 * auto-work mode the match view is not filled and the confirm button does not delete anything.
 */
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider.SQLite;
using Assets.Content.Scripts.UI.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.Warning
{
    public class NewLeageWarningScreen : MonoBehaviour, IScreen
    {
        [SerializeField] private UIController _uiController;

        [SerializeField] private Text _currentStageInfo;
        [SerializeField] private MatchView _currentMatchView;

        [Space]
        [SerializeField] private RatingBarView _ratingBarView;
        
        private global::Cup _cup;

        public void Initialize()
        { 
            _cup = _uiController.GetCup;

            UpdateCurrentStageInfo();
            UpdateCurrentMatchView();
            UpdateRatingBar();
        }
        
        private void UpdateCurrentMatchView()
        {
            // Auto-work mode skips the match view, so CurrentUserMatch is not read.
            if (_uiController.IsAutoWork)
            {
                return;
            }

            _currentMatchView.SetHomeTeamName(_cup.CurrentUserMatch.HomeTeam.ShortName);
            _currentMatchView.SetGuestTeamName(_cup.CurrentUserMatch.GuestTeam.ShortName);
            _currentMatchView.SetHomeTeamIcon(
                _uiController.GetContentProvider.GetTeamIcon(_cup.CurrentUserMatch.HomeTeam.TeamId));
            _currentMatchView.SetGuestTeamIcon(
                _uiController.GetContentProvider.GetTeamIcon(_cup.CurrentUserMatch.GuestTeam.TeamId));
        }
        
        private void UpdateCurrentStageInfo()
        {
            _currentStageInfo.text = _cup.CurrentStageInfo;
        }
  
        public void OnStartNewLeageButtonClicked()
        {
            // The current competition is deleted only outside auto-work mode; the screen closes in
            // both cases.
            if (!_uiController.IsAutoWork)
            {
                _uiController.GetGameManager.CurrentCompetition.DeleteCompetition();
            }

            Close();
        }

        private void UpdateRatingBar()
        {
            // The bar shows the player's ranking with an empty label.
            _ratingBarView.SetRatingValue(_uiController.GetData.PlayerInformation.Ranking, string.Empty);
        }
        
        public void Close()
        {
            _uiController.CloseScreen();
        }
    }
}
