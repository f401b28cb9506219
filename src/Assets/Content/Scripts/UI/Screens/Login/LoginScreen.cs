/*
 * Shows the signed-in player's name, country flag and country name, taken from the UI controller's
 * data when the screen initializes. In auto-work mode it shows a fixed country name and leaves the
 * flag as it was. Close returns to the start screen, and the change-country button opens country
 * selection.
 */
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider;
using Assets.Content.Scripts.UI.Common;
using UnityEngine;

namespace Assets.Content.Scripts.UI.Screens.Login
{
    public class LoginScreen : MonoBehaviour, IScreen
    {
        [SerializeField]
        private UIController _uiController;
        
        [Space]
        [SerializeField]
        private UserInfoView _userInfoView;

        private PlayerInformation _playerInformation;
        
        public void Initialize()
        {
            _playerInformation = _uiController.GetData.PlayerInformation;
            UpdateUserInfo();
        }

        public void Close()
        {
            _uiController.CloseScreen();
            _uiController.ShowScreen(ScreenType.Start);
        }

        public void OnChangeCountryButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.CountrySelectionScreen);
        }

        private void UpdateUserInfo()
        {
            // Without player data, the error is logged and the view keeps whatever it showed
            // before.
            if (_playerInformation == null)
            {
                Debug.LogError($"[{GetType().Name}][CheckErrors]ERROR: PlayerInformation is null");
                return;
            }
            
            SetUserName(GetUserName());
            // Auto-work mode skips both content provider lookups.
            if(_uiController.IsAutoWork)
            {
                SetCountryName("TEST_NAME");
            }
            else
            {
                SetCountryFlag(ApplicationController.Instance.ContentProvider.GetCountryFlag(_playerInformation.CountryId));
                SetCountryName(ApplicationController.Instance.ContentProvider.GetCountryName(_playerInformation.CountryId));
            }
        }

        private void SetUserAvatar(Sprite avatarSprite)
        {
            _userInfoView.AvatarHolder.sprite = avatarSprite;
        }

        private void SetUserName(string userName)
        {
            _userInfoView.NameHolder.text = userName;
        }

        /// <summary>
        /// Names that parse as an integer get a "player" prefix, so "123" becomes "player123".
        /// int.TryParse also accepts a sign and surrounding whitespace, so " -5" becomes "player
        /// -5". Any other name is shown unchanged.
        /// </summary>
        private string GetUserName()
        {
            if (int.TryParse(_playerInformation.Name, out _))
                return $"player{_playerInformation.Name}";
            return _playerInformation.Name;
        }

        private void SetCountryFlag(Sprite flagSprite)
        {
            _userInfoView.CountryFlagHolder.sprite = flagSprite;
        }

        private void SetCountryName(string countryName)
        {
            _userInfoView.CountryNameHolder.text = countryName;
        }
    }
}
