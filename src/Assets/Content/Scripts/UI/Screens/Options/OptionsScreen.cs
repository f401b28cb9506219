/*
 * Builds the options screen: the sound, restore and no-ads buttons, a start-new-game button that
 * is enabled only when cup saves exist, the player's name and country, and the chosen team. The
 * team shown comes from a PlayerPrefs key. When no value is saved, it falls back to the lowest
 * team id in the data. The button handlers open other screens through the UI controller, and
 * Initialize ends by showing the shared player info panel.
 */
using System.Linq;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.UI.Common;
using Assets.Content.Scripts.UI.Screens.HallOfFame;
using Assets.Content.Scripts.UI.Screens.Start;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Content.Scripts.UI.Screens.Options
{
    public class OptionsScreen : MonoBehaviour, IScreen
    {
        [SerializeField]
        private UIController _uiController;

        [SerializeField]
        private SeasonInfoView _seasonInfoView;

        [Header("Buttons")]
        [SerializeField]
        private SoundButton _soundButton;
        [SerializeField]
        private RestoreButton _restoreButton;
        [SerializeField]
        private Button _startNewGameButton;
        [SerializeField]
        private NoAdButton _noAdButton;
        
        [Header("User Info")]
        [SerializeField]
        private UserInfoView _userInfoView;

        /// <summary>
        /// PlayerPrefs key read by LoadCurrentTeamNumberInfo; this class never writes it.
        /// </summary>
        private const string CurrentTeamNumberSaveKey = "CURRENT_TEAM";
        private int _currentTeamNumber = 1;

        [Space]
        [SerializeField]
        private TeamInStartScreenView _teamInStartScreen;

        /// <summary>
        /// LoadCurrentTeamNumberInfo must run before UpdateTeamScreenView, which displays
        /// _currentTeamNumber.
        /// </summary>
        public void Initialize()
        {
            SetSoundButton();
            SetNoAdButton();
            SetRestoreButton();
            SetStartNewGameButtonState();
            UpdateUserInfoPanel();
            LoadCurrentTeamNumberInfo();
            UpdateTeamScreenView();
            _uiController.PlayerInfoPanel.Show();
        }

        public void Close()
        {
            _uiController.CloseScreen();
        }

        private void SetSoundButton()
        {
            _soundButton.Initialize();
        }

        private void SetRestoreButton()
        {
            _restoreButton.SetListeners();
        }

        private void SetStartNewGameButtonState()
        {
            _startNewGameButton.interactable = _uiController.GetGameManager.CupGameSavesExist;
        }

        private void SetNoAdButton()
        {
            _noAdButton.SetListeners();
        }

        public void OnStartNewGameButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.NewGameWarningScreen);
        }

        public void OnChangeCountryButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.CountrySelectionScreen);
        }

        public void OnRatingButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.RatingScreen);
        }

        public void OnHallOfFameButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.HallOfFameScreen);
        }

        public void OnShopButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.Store);
        }

        public void OnChangeTeamButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.TeamSelection);
        }

        private void UpdateUserInfoPanel()
        {
            _userInfoView.CountryFlagHolder.sprite =
                _uiController.GetContentProvider.GetCountryFlag(GetUserCountryId());
            // List.Find returns null when no country has the player's CountryId, and reading .name
            // then throws NullReferenceException. The player's id must therefore be present in
            // CountrysList.
            _userInfoView.CountryNameHolder.text = _uiController.GetData.CountrysList.Find(v => v.countryId == GetUserCountryId()).name;
            _userInfoView.NameHolder.text = GetUserName();
        }

        private string GetUserName()
        {
            // Names that parse as an integer get a "player" prefix, so "7" becomes "player7";
            // other names are shown as they are.
            if (int.TryParse(_uiController.GetData.PlayerInformation.Name, out _))
                return $"player{_uiController.GetData.PlayerInformation.Name}";
            return _uiController.GetData.PlayerInformation.Name;
        }

        private int GetUserCountryId()
        {
            return _uiController.GetData.PlayerInformation.CountryId;
        }

        private void SetSeson()
        {
            var seasonsInfo = _uiController.GetData.AllSeasonsInfo;
            var seasonTimeInDays = _uiController.GetData.SeasonEndTime.Days;
            var seasonTimeInHours = _uiController.GetData.SeasonEndTime.Hours;

            _seasonInfoView.NameHolder.text =
                seasonsInfo[_uiController.GetData.SeasonPlayersFinalists.Count].Name.ToUpper();
            _seasonInfoView.DaysLeftHolder.text = $"{seasonTimeInDays} DAYS LEFT";
            if (seasonTimeInDays == 1)
            {
                _seasonInfoView.DaysLeftHolder.text = $"{seasonTimeInDays} DAY LEFT";
            }
            else if (seasonTimeInDays < 1)
            {
                _seasonInfoView.DaysLeftHolder.text = $"{seasonTimeInHours} HOURS LEFT";
            }
        }

        private void UpdateTeamScreenView()
        {
            // _currentTeamNumber is passed to the content provider as a team id for both the name
            // and the icon.
            _teamInStartScreen.TeamNameHolder.text = _uiController.GetContentProvider.GetTeamName(_currentTeamNumber).ToUpper();
            _teamInStartScreen.TeamIconHolder.sprite = _uiController.GetContentProvider.GetTeamIcon(_currentTeamNumber);
        }

        private void LoadCurrentTeamNumberInfo()
        {
            if (PlayerPrefs.HasKey(CurrentTeamNumberSaveKey) == false)
            {
                // With no saved choice, the smallest TeamId is used. Enumerable.Min throws
                // InvalidOperationException if TeamsList is empty.
                _currentTeamNumber = _uiController.GetData.TeamsList.Min(v => v.TeamId);
                return;
            }
            // A saved value is used as it is, without checking it against TeamsList.
            _currentTeamNumber = PlayerPrefs.GetInt(CurrentTeamNumberSaveKey);
        }
    }
}
