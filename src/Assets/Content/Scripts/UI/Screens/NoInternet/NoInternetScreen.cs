/*
 * No-connection screen: refresh restarts the server provider's initialization, then closes this
 * screen through the UI controller.
 */
using UnityEngine;

namespace Assets.Content.Scripts.UI.Screens.NoInternet
{
    public class NoInternetScreen : MonoBehaviour, IScreen
    {
        [SerializeField]
        private UIController _uiController;
        
        public void Initialize()
        {
        }

        public void Close()
        {
            _uiController.CloseScreen();
        }

        public void OnRefreshButtonClicked()
        {
            _uiController.GetServerProviderSystemLogick.Initialize();
            Close();
        }
    }
}
