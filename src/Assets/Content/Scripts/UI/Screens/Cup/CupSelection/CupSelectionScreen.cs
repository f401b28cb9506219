/*
 * Shows one result icon per tournament and controls an unlock window and its button. Initialize
 * reads each tournament's stored result by casting the array index to Tournament, so the holders
 * must be ordered like the enum values. The unlock methods only change visibility and whether the
 * button can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.Cup.CupSelection
{
    /// <summary>
    /// The tournaments, each with the icon of its saved result.
    /// </summary>
    public class CupSelectionScreen : MonoBehaviour, IScreen
    {
        [SerializeField]
        private UIController _uiController;

        [Header("CupResultIcons"), SerializeField]
        private Sprite _goldResultIcon;
        [SerializeField]
        private Sprite _silverResultIcon;
        [SerializeField]
        private Sprite _noneResultIcon;
        /// <summary>
        /// One per tournament, in the order of the Tournament values.
        /// </summary>
        [SerializeField]
        private Image[] _resultIconHolders;

        [Header("UnlockWindow"), SerializeField]
        private GameObject _unlockWindow;
        [SerializeField]
        private Button _unlockButton;

        public void Initialize()
        {
            for (int i = 0; i < _resultIconHolders.Length; i++)
            {
                var result = TournamentsStorage.GetCupFeatures((Tournament)i).Result;
                // Gold and Silver each have their own sprite; any other result gets
                // _noneResultIcon.
                _resultIconHolders[i].sprite = result == global::TournamentResult.Gold ? _goldResultIcon
                    : result == global::TournamentResult.Silver ? _silverResultIcon : _noneResultIcon;
            }
        }

        public void Close()
        {
            _uiController.CloseScreen();
        }


        public void SetUnlockButtonActiveState(bool state)
        {
            // Only sets whether the button can be pressed; its listeners are left unchanged.
            _unlockButton.interactable = state;
        }

        public void ShowUnlockWindow()
        {
            _unlockWindow.SetActive(true);
        }

        public void CloseUnlockWindow()
        {
            _unlockWindow.SetActive(false);
        }
    }
}
