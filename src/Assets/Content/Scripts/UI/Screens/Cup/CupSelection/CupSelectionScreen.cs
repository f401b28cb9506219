using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.Cup.CupSelection
{
    /// <summary>
    /// The result icon sprites are serialized, but this class never reads them.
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

        [Header("UnlockWindow"), SerializeField]
        private GameObject _unlockWindow;
        [SerializeField]
        private Button _unlockButton;

        public void Initialize()
        {

        }

        public void Close()
        {
            _uiController.CloseScreen();
        }


        public void SetUnlockButtonActiveState(bool state)
        {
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
