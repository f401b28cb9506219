/*
 * Main hub screen that shows the current team, the player's ranking, the energy cost of a match
 * and the cup level, and routes button presses to other screens. Initialize resolves the team
 * number before drawing the team view, shows and activates the player info panel, refreshes the
 * connection status, initializes the PvP teams manager and toggles the first-launch widget. The
 * play-online and cup buttons gate navigation first on the internet connection and then on energy.
 * They open a no-internet screen or an energy-ended overlay instead when a check fails. Other
 * buttons deactivate the info panel as needed and call UIController.ShowScreen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider.SQLite;
using Assets.Content.Scripts.UI.Common;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.Start
{
    public class StartScreen : MonoBehaviour,IScreen
    {
        [SerializeField]
        private UIController _uiController;

        [SerializeField]
        private Sprite[] _ratingIndicator;

        [Header("Scroll Element Prefabs")]
        [SerializeField]
        private ElementInRatingView _ratingElementPrefab;

        [Space]
        [SerializeField]
        private TeamInStartScreenView _teamInStartScreen;

        [Space]
        [SerializeField]
        private RatingBarView _ratingBarView;
        
        [Space]
        [SerializeField]
        private GameObject _firstLaunchWidget;
        [SerializeField]
        private Text _costPerMatchHolder;
        [SerializeField]
        private Text _cupLevelValueHolder;

        private int TeamsNumber => _uiController.GetData.TeamsList.Count;

        public void Initialize()
        {
            // Must run before UpdateTeamInStartScreenView, which reads _currentTeamNumber.
            LoadCurrentTeamNumberInfo();
            UpdateTeamInStartScreenView();
            UpdateRatingBarView();
            // Shows the cost as a negative number, for example "-5" when 5 energy is spent per
            // match.
            _costPerMatchHolder.text=$"-{Singleton<ApplicationController>.Instance.EnergyController.EnergyAmountWastedPerMatch}";
            // Produces text such as "LVL 3" for cup level 3.
            _cupLevelValueHolder.text = $"LVL {Singleton<ApplicationController>.Instance.PvPCup.PvPCupParameters.Level}";
            _uiController.PlayerInfoPanel.Show();
            _uiController.PlayerInfoPanel.Activate();
            Singleton<ApplicationController>.Instance.PvPNetworkClient
                .RequestCurrentInternetConnectionStatus();
            Singleton<ApplicationController>.Instance.PvPTeamsManager.Initialize();

            ProceedWidget();
        }

        public void Close()
        {
            _uiController.PlayerInfoPanel.Hide();
            _uiController.CloseScreen();
        }

        /// <summary>
        /// The widget is visible only when ApplicationController reports a first launch; otherwise
        /// it is hidden.
        /// </summary>
        private void ProceedWidget()
        {
            if (!Singleton<ApplicationController>.Instance.FirstLaunch)
            {
                _firstLaunchWidget.SetActive(false);
                return;
            }
            else
            {
                _firstLaunchWidget.SetActive(true);
            }
        }

        private void UpdateRatingBarView()
        {
            _ratingBarView.SetRatingValue(
                _uiController.GetData.PlayerInformation.Ranking,
                string.Empty);

        }


        public void OnShowAllTeamsButtonClicked()
        {
            _uiController.PlayerInfoPanel.Deactivate();
            _uiController.ShowScreen(ScreenType.TeamSelection);
        }
        public void OnShopButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.Store);
        }

        /// <summary>
        /// The connection status is refreshed, then read. With no connection the info panel is
        /// deactivated and hidden before the no-internet screen opens. With too little energy the
        /// overlay opens on top and the panel stays as it is.
        /// </summary>
        public void OnPlayOnlineButtonClicked()
        {
            Singleton<ApplicationController>.Instance.PvPNetworkClient.RequestCurrentInternetConnectionStatus();
            
            if (!Singleton<ApplicationController>.Instance.PvPNetworkClient.HasInternetConnection)
            {
                _uiController.PlayerInfoPanel.Deactivate();
                _uiController.PlayerInfoPanel.Hide();
                _uiController.ShowScreen(ScreenType.NoInternetScreen);
                GameLogger.WriteLog("NO INTERNET CONNECTION");
                return;
            }
            if (!Singleton<ApplicationController>.Instance.EnergyController.EnoughEnergyToPlay())
            {
                _uiController.ShowScreenOnTopWithoutAddingToPool(ScreenType.EndedEnergyScreen);
                GameLogger.WriteLog("There is not enough energy to play a match!");
            }
            else
            {
                 _uiController.PlayerInfoPanel.Deactivate();
                 _uiController.ShowScreen(ScreenType.NextMatch);
            }
        }

        public void OnOptionsButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.Options);
        }
        /// <summary>
        /// Uses the same connection and energy gating as the play-online button. On success,
        /// however, the cup screen opens without deactivating the info panel.
        /// </summary>
        public void OnPVPCupButtonClicked()
        {
            Singleton<ApplicationController>.Instance.PvPNetworkClient.RequestCurrentInternetConnectionStatus();
            if (!Singleton<ApplicationController>.Instance.PvPNetworkClient.HasInternetConnection)
            {
                _uiController.PlayerInfoPanel.Deactivate();
                _uiController.PlayerInfoPanel.Hide();
                _uiController.ShowScreen(ScreenType.NoInternetScreen);
                GameLogger.WriteLog("NO INTERNET CONNECTION");
                
                return;
            }
            if (!Singleton<ApplicationController>.Instance.EnergyController.EnoughEnergyToPlay())
            {
                _uiController.ShowScreenOnTopWithoutAddingToPool(ScreenType.EndedEnergyScreen);
                GameLogger.WriteLog("There is not enough energy to play a match!");
            }
            else
            {
               _uiController.ShowScreen(ScreenType.PVPCupScreen);
            }

        }

        public void OnRatingButtonClicked()
        {
            _uiController.PlayerInfoPanel.Deactivate();
            _uiController.ShowScreen(ScreenType.RatingScreen);
        }
        public void OnHallOfFameButtonClicked()
        {
            _uiController.PlayerInfoPanel.Deactivate();
            _uiController.ShowScreen(ScreenType.HallOfFameScreen);
        }

        /// <summary>
        /// Name and icon both come from the content provider, looked up by the team number resolved
        /// in LoadCurrentTeamNumberInfo.
        /// </summary>
        private void UpdateTeamInStartScreenView()
        {
            _teamInStartScreen.TeamNameHolder.text = _uiController.GetContentProvider.GetTeamName(_currentTeamNumber).ToUpper();
            _teamInStartScreen.TeamIconHolder.sprite = _uiController.GetContentProvider.GetTeamIcon(_currentTeamNumber);

        }

        /// <summary>
        /// Uses the saved PlayerPrefs value if present; otherwise it takes the lowest TeamId, for
        /// example 4 from ids 4, 7 and 9. An empty TeamsList makes Min throw. This method reads the
        /// key but never writes it.
        /// </summary>
        private void LoadCurrentTeamNumberInfo()
        {
            if (!PlayerPrefs.HasKey(CurrentTeamNumberSaveKey))
            {
                _currentTeamNumber =
                    _uiController.GetData.TeamsList.Min(v => v.TeamId);
            }
            else
            {
                _currentTeamNumber = PlayerPrefs.GetInt(CurrentTeamNumberSaveKey);
            }
        }

        private List<CountryRankings> _playersInfo;
        private List<TeamsRankings> _teamsInfo;
        private const string CurrentTeamNumberSaveKey = "CURRENT_TEAM";
        /// <summary>
        /// The initial 1 is replaced on every Initialize by LoadCurrentTeamNumberInfo.
        /// </summary>
        private int _currentTeamNumber = 1;
    }
}
