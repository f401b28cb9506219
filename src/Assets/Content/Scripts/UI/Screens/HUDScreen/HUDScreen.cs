/*
 * Drives the penalty-match HUD: the names and icons for the user and AI sides, a row of shot
 * markers for each side, and a match-ball indicator for the side about to act. Initialize reads
 * the user match of the current competition through the UI controller and works out which of home
 * and guest is the user's team. It then fills in the names and icons. ResetMatchStatistics sets
 * every marker back to the empty sprite, and SetUserStatistics or SetAIStatistics paint one marker
 * per turn as scored or missed. InitializeMatchBall and DeactivateMatchBall show and hide the
 * whole HUD object along with the home or guest ball.
 */
using System.Collections.Generic;
using Assets.Content.Scripts.Core.Match.MatchLogic;
using Assets.Content.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Assets.Content.Scripts.UI.Screens.HUDScreen
{
    public class HUDScreen : MonoBehaviour, IScreen
    {
        [SerializeField]
        private UIController _uiController;

        /// <summary>
        /// One marker per shot slot. SetShot indexes these arrays by turn within a match, so each
        /// array needs at least TurnsPerMatch entries.
        /// </summary>
        [SerializeField]
        private Image[] _userTeamShots;
        [SerializeField]
        private Image[] _aiTeamShots;
        [SerializeField]
        private Sprite _shotInGoal;
        [SerializeField]
        private Sprite _shotMissed;
        [SerializeField]
        private Sprite _shotAbsend;
        [SerializeField]
        private Image _userTeamIcon;
        [SerializeField]
        private Image _aiTeamIcon;
        [SerializeField]
        private Image _matchBallIconHome;
        [SerializeField]
        private Image _matchBallIconGuest;
        [SerializeField]
        private Text _userTeamName;
        [SerializeField]
        private Text _aiTeamName;

        [SerializeField]
        private GameObject _matchBallHome;
        [SerializeField]
        private GameObject _matchBallGuest;
        [SerializeField]
        private Animator _animator;

        /// <summary>
        /// Set by SetTeamModels and kept by side (user or AI), not by home or guest.
        /// </summary>
        Team _userTeam;
        Team _aiTeam;

        /// <summary>
        /// SetTeamModels has to run first, because InitializeTeam reads the _userTeam and _aiTeam
        /// values that it assigns.
        /// </summary>
        public void Initialize()
        {
            SetTeamModels();
            InitializeTeam(_userTeam,_userTeamName,_userTeamIcon);
            InitializeTeam(_aiTeam,_aiTeamName,_aiTeamIcon);
        }

        public void ResetMatchStatistics()
        {
            ResetShots(_userTeamShots);
            ResetShots(_aiTeamShots);
        }

        public void SetUserStatistics(bool[] shotInfos, int turn)
        {
            SetShot(_userTeamShots, shotInfos, turn);
        }

        public void SetAIStatistics(bool[] shotInfos, int turn)
        {
            SetShot(_aiTeamShots, shotInfos, turn);
        }

        /// <summary>
        /// The same index is used for the marker views and for the shot results, so shotInfos must
        /// be laid out slot by slot like shotViews.
        /// </summary>
        private void SetShot(IList<Image> shotViews, IList<bool> shotInfos, int turn)
        {
            // Turns past the last slot wrap around. With integer division, turn - TurnsPerMatch *
            // (turn / TurnsPerMatch) equals turn modulo TurnsPerMatch; with 5 turns per match,
            // turn 7 gives 7 - 5 * 1 = 2.
            if (turn > MatchController.TurnsPerMatch-1)
            {
                shotViews[turn - MatchController.TurnsPerMatch * (turn / MatchController.TurnsPerMatch)].sprite = shotInfos[turn - MatchController.TurnsPerMatch * (turn / MatchController.TurnsPerMatch)] ? _shotInGoal : _shotMissed;
            }
            else
            {
                shotViews[turn].sprite = shotInfos[turn] ? _shotInGoal : _shotMissed;
            }   
        }

        /// <summary>
        /// Sets every marker to the not-yet-taken sprite, whatever the length of the array.
        /// </summary>
        private void ResetShots(IList<Image> shotViews)
        {
            for (int i = 0; i < shotViews.Count; i++)
            {
                shotViews[i].sprite = _shotAbsend;
            }
        }

        private void ResetCompletedShots(IList<Image> shotViews)
        {
            for (int i = 0; i < shotViews.Count; i++)
            {
                shotViews[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The icon is looked up by team id in the content provider, and the label shows the team's
        /// short name.
        /// </summary>
        private void InitializeTeam(Team team, Text curentTeamName, Image curentTeamIcon)
        {
            curentTeamIcon.sprite = _uiController.GetContentProvider.GetTeamIcon(team.TeamId);
            curentTeamName.text = team.ShortName;
        }

        private void SetTeamModels() {
            var competition = _uiController.GetGameManager.CurrentCompetition;
            var match = competition.CurrentUserMatch;
            var userTeam = competition.UserTeam;
            // If HomeTeam is not the user team, the user is treated as the guest side.
            if (match.HomeTeam == userTeam)
            {
                _userTeam = userTeam;
                _aiTeam = match.GuestTeam;
            }
            else
            {
                _userTeam = match.GuestTeam;
                _aiTeam = match.HomeTeam;
            }

            // The ball icons follow home and guest, not user and AI.
            _matchBallIconHome.sprite = _uiController.GetContentProvider.GetTeamIcon(match.HomeTeam.TeamId);
            _matchBallIconGuest.sprite = _uiController.GetContentProvider.GetTeamIcon(match.GuestTeam.TeamId);
        }

        /// <summary>
        /// Activates the HUD object itself, then isHomeTeam picks which ball object and which
        /// animator trigger are used.
        /// </summary>
        public void InitializeMatchBall(Sprite teamIcon,bool isHomeTeam)
        {
            gameObject.SetActive(true);
            if (isHomeTeam) { SetHomeMatchBall(teamIcon); }
            else SetGuestMatchBall(teamIcon);
        }

        /// <summary>
        /// Switches off both balls, so the next InitializeMatchBall shows only the ball it turns
        /// on.
        /// </summary>
        public void DeactivateMatchBall()
        {
            gameObject.SetActive(false);
            _matchBallHome.SetActive(false);
            _matchBallGuest.SetActive(false);
        }

        void SetHomeMatchBall(Sprite teamIcon)
        {
            _matchBallHome.SetActive(true);
            // The trigger names must match parameters in the Animator controller.
            _animator.SetTrigger("homeTrigger");
        }

        void SetGuestMatchBall(Sprite teamIcon)
        {
            _matchBallGuest.SetActive(true);
            _animator.SetTrigger("guestTrigger");
        }
    }
}
