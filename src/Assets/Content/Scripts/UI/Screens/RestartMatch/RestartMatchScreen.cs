/*
 * Shows a panel summarizing a match: Initialize fills the serialized MatchView with both teams'
 * short names, icons and scores, then activates the object, and Close deactivates it.
 */
using Assets.Content.Scripts.Core.Match.MatchLogic;
using Assets.Content.Scripts.System;
using UnityEngine;

namespace Assets.Content.Scripts.UI.Screens.RestartMatch
{
    public class RestartMatchScreen : MonoBehaviour
    {
        [SerializeField] private MatchView _currentMatchView;
        public void Initialize(global::Match<Team> match)
        {
            UpdateMatchView(match);
            
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        private void UpdateMatchView(global::Match<Team> match)
        {
            _currentMatchView.SetHomeTeamName(match.HomeTeam.ShortName);
            _currentMatchView.SetGuestTeamName(match.GuestTeam.ShortName);

            _currentMatchView.SetHomeTeamIcon(ApplicationController.Instance.ContentProvider
                .GetTeamIcon(match.HomeTeam.TeamId));
            _currentMatchView.SetGuestTeamIcon(ApplicationController.Instance.ContentProvider
                .GetTeamIcon(match.GuestTeam.TeamId));

            // Scores come from the MatchController singleton rather than from the match argument,
            // with the user's score always shown on the home side and the opponent's on the guest
            // side.
            _currentMatchView.SetHomeScore(MatchController.Instance.UserScore);
            _currentMatchView.SetGuestScore(MatchController.Instance.OpponentScore);
        }
    }
}
