/*
 * Screen for a required update: its button opens the address held in _url through
 * Application.OpenURL, and Close hands control back to the UI controller.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.CriticalUpdate
{
    public class CriticalUpdateScreen : MonoBehaviour, IScreen
    {
        [SerializeField]
        private UIController _uiController;

        [SerializeField]
        private string _url = "market://details?id=com.example.ChampionsLeagueFreekick";

        public void Initialize()
        {

        }

        public void Close()
        {
            _uiController.CloseScreen();
        }

        public void OnUpdateButtonClicked()
        {
            Application.OpenURL(_url);
        }
    }
}
