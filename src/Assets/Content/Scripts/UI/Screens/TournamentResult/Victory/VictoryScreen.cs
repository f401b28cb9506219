/*
 * Fills the victory screen from the GameManager's current competition: the winning user club's
 * icon and name, match statistics, club ranking and the player's rating bar. When _isDevWork is
 * on, four sliders drive the speed and emission of two particle systems live; otherwise their
 * control panel is hidden. Starting a new league deletes the competition and returns to Start.
 */
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider.SQLite;
using Assets.Content.Scripts.UI.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.TournamentResult.Victory
{
    public class VictoryScreen : MonoBehaviour, IScreen
    {
        [SerializeField] private UIController _uiController;

        [Header("CupIcons")] 
        [SerializeField] private Sprite[] _cupInResultScreenIcons;
        [SerializeField] private Sprite[] _leageInResultScreenIcons;

        [Header("TeamInfo")] 
        [SerializeField] private Image _teamIconHolder;
        [SerializeField] private Text _teamNameHolder;

        [Space]
        [HideInInspector][SerializeField] private Text _rewardValueHolder;
        [HideInInspector][SerializeField] private Image _cupIconHolder;
        
        [SerializeField] private Text _teamRatingPointsHolder;
        
        [SerializeField] private RatingBarView _ratingBarView;
       
        [Space]
        [SerializeField] private CupStatisticsView _cupStatisticsView;

        /// <summary>
        /// Turns on the slider controls for tuning the two particle systems.
        /// </summary>
        [SerializeField] bool _isDevWork;
        [SerializeField] private ParticleSystem _particleSystem_1;
        [SerializeField] private ParticleSystem _particleSystem_2;
        
        /// <summary>
        /// Slider pairs: speed and count for particle system 1, then for system 2.
        /// </summary>
        [SerializeField] private Slider _spedParticler_1;
        [SerializeField] private Slider _countParticler_1;
        
        [SerializeField] private Slider _spedParticler_2;
        [SerializeField] private Slider _countParticler_2;
        
        [SerializeField] private GameObject _paticlesControlls;

        private GameManager _gameManager;

        public void Initialize()
        {
            // Cached for OnStartNewLeageButtonClicked, which only works after Initialize.
            _gameManager = _uiController.GetGameManager;

            SetWonTeamInfo(_gameManager.CurrentCompetition.UserTeam);
            SetCupStatisticsView(_gameManager.CurrentCompetition.Statistics);
            SetTeamRatingPoints();
            SetRatingBar();
            ParticleControl();
        }

        public void Close()
        {
            _uiController.CloseScreen();
        }

        /// <summary>
        /// Deletes the current competition, closes this screen, then shows Start.
        /// </summary>
        public void OnStartNewLeageButtonClicked()
        {
            _gameManager.CurrentCompetition.DeleteCompetition();

            Close();

            _uiController.ShowScreen(ScreenType.Start);
        }

        private void SetWonTeamInfo(Team teamModel)
        {
            _teamIconHolder.sprite = _uiController.GetContentProvider.GetTeamIcon(teamModel.TeamId);
            _teamNameHolder.text = teamModel.Name.ToUpper();
        }

        private void SetCupStatisticsView(CompetitionStatistics competitionStatistics)
        {
            _cupStatisticsView.GoalsValue.text = competitionStatistics.Goals.ToString();
            _cupStatisticsView.MissesValue.text = competitionStatistics.Missed.ToString();
            _cupStatisticsView.ShotsValue.text = competitionStatistics.Shots.ToString();
            _cupStatisticsView.MatchesValue.text = competitionStatistics.Matches.ToString();
        }
        
        private void SetTeamRatingPoints()
        {
            // Looks up the user club's ranking by TeamId in the full team list; Find's result is
            // used without a check.
            _teamRatingPointsHolder.text =
                _uiController.GetData.TeamsList
                    .Find(v => v.TeamId == _gameManager.CurrentCompetition.UserTeam.TeamId)
                    .Ranking
                    .ToString();
        }
        private void SetRatingBar()
        {
            // Reads the player's ranking from the DataBaseHolder on the ApplicationController
            // singleton, with an empty label.
            _ratingBarView.SetRatingValue(
                Singleton<ApplicationController>
                    .Instance.DataBaseHolder.PlayerInformation.Ranking, string.Empty);
        }

        private void ParticleControl()
        {
            if (_isDevWork)
            {
                // Listeners are cleared first so each reopen does not add another set.
                _spedParticler_1.onValueChanged.RemoveAllListeners();
                _spedParticler_1.onValueChanged.AddListener((float v) =>
                {
                    // The slider value is used directly as the playback speed multiplier.
                    _particleSystem_1.playbackSpeed = v;
                });
                
                _countParticler_1.onValueChanged.RemoveAllListeners();
                _countParticler_1.onValueChanged.AddListener((float v) =>
                {
                    // The value is truncated to an int, so 12.7 gives an emission rate of 12.
                    _particleSystem_1.emissionRate = (int)v;
                });
                
                _spedParticler_2.onValueChanged.RemoveAllListeners();
                _spedParticler_2.onValueChanged.AddListener((float v) =>
                {
                    _particleSystem_2.playbackSpeed = v;
                });
                
                _countParticler_2.onValueChanged.RemoveAllListeners();
                _countParticler_2.onValueChanged.AddListener((float v) =>
                {
                    _particleSystem_2.emissionRate = (int)v;
                });
            }
            else
            {
                // Without dev mode the slider panel is hidden and no listeners are attached.
                _paticlesControlls.SetActive(false);
            }
        }
    }    
}
