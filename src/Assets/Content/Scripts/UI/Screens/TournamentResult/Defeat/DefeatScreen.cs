/*
 * Fills the defeat screen from the GameManager's current competition: match statistics, the user
 * club's name, icon and ranking, the player's rating bar, and a player model posed sad and
 * textured for that club. Initialize reads CurrentCompetition in nearly every step, so it must be
 * set before the screen opens. Starting a new league deletes any current competition and returns
 * to the Start screen.
 */
using Assets.Content.Scripts.Core.Pawn;
using Assets.Content.Scripts.System.ServerProvider.SQLite;
using Assets.Content.Scripts.UI.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.TournamentResult.Defeat
{
    public class DefeatScreen : MonoBehaviour, IScreen
    {
        [SerializeField] private UIController _uiController;
        [Space]
        [SerializeField] private CupStatisticsView _cupStatisticsView;
        [SerializeField] private Image _userTeamIconHolder;
        [SerializeField] private Text _userTeamNameHolder;
        [SerializeField] private Text _teamRatingPointsHolder;
        [SerializeField] private RatingBarView _ratingBarView;
        [SerializeField] private Renderer _playerModelRenderer;
        [SerializeField] private PawnAnimatorControllerManager _pawnAnimatorControllerManager;

        private GameManager _gameManager;

        public void Initialize()
        {
            // Cached here for the button handlers, which therefore only work after Initialize.
            _gameManager = _uiController.GetGameManager;

            SetCupStatisticsView(_gameManager.CurrentCompetition.Statistics);
            SetTeamInfo(_gameManager.CurrentCompetition.UserTeam);
            SetTeamRatingPoints();
            SetRatingBar();
            InitializePlayerModelAnimation();
            UpdatePlayerModelTexture();
        }

        public void Close()
        {
            _uiController.CloseScreen();
        }

        /// <summary>
        /// Deletes the competition only if one exists, then closes this screen before showing
        /// Start.
        /// </summary>
        public void OnStartNewLeageButtonClicked()
        {
            if (_gameManager.CurrentCompetition != null)
            {
                _gameManager.CurrentCompetition.DeleteCompetition();
            }

            Close();
            _uiController.ShowScreen(ScreenType.Start);
        }

        private void SetCupStatisticsView(CompetitionStatistics competitionStatistics)
        {
            _cupStatisticsView.GoalsValue.text = competitionStatistics.Goals.ToString();
            _cupStatisticsView.MissesValue.text = competitionStatistics.Missed.ToString();
            _cupStatisticsView.ShotsValue.text = competitionStatistics.Shots.ToString();
            _cupStatisticsView.MatchesValue.text = competitionStatistics.Matches.ToString();
        }

        private void SetTeamInfo(Team team)
        {
            _userTeamNameHolder.text = team.Name.ToUpper();
            _userTeamIconHolder.sprite = _uiController.GetContentProvider.GetTeamIcon(team.TeamId);
        }

        private void SetTeamRatingPoints()
        {
            // Looks up the user club in the full team data by TeamId; the club must be present,
            // since Find's result is used directly.
            _teamRatingPointsHolder.text =
                _uiController.GetData.TeamsList
                .Find(v => v.TeamId == _gameManager.CurrentCompetition.UserTeam.TeamId)
                .Ranking
                .ToString();
        }

        private void SetRatingBar()
        {
            // The bar shows the player's own ranking with an empty label.
            _ratingBarView.SetRatingValue(_uiController.GetData.PlayerInformation.Ranking, string.Empty);
        }

        private void InitializePlayerModelAnimation()
        {
            // The animator manager is initialized before the pose is set.
            _pawnAnimatorControllerManager.Initialize();
            _pawnAnimatorControllerManager.SetPosingAction(PawnPosingType.Sad);
        }

        private void UpdatePlayerModelTexture()
        {
            // Sets the main texture on the first material slot only, picked by the user club's
            // TeamId.
            _playerModelRenderer.materials[0].mainTexture =
                _uiController.GetContentProvider.GetPlayerModelTexture(
                    _gameManager.CurrentCompetition.UserTeam.TeamId);
        }

        /// <summary>
        /// Shows Start without deleting the competition or calling Close on this screen.
        /// </summary>
        public void OnBackButtomClick()
        {
            _uiController.ShowScreen(ScreenType.Start);
        }
    }
}
