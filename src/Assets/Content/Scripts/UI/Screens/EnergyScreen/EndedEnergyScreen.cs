/*
 * Shown when energy has run out; it mirrors the player info panel's countdown into its own text
 * and offers settings, the store, or an ad for free energy. Initialize subscribes to the panel's
 * timer event and Close removes the same handler. Each Initialize must therefore be matched by a
 * Close, or the handler is added again and runs twice.
 */
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.EnergyScreen
{
    public class EndedEnergyScreen : MonoBehaviour, IScreen
    {
        [SerializeField]
        private UIController _uiController;
        [SerializeField]
        private Text _timerHolder;

        public void Initialize()
        {
            _uiController.PlayerInfoPanel.Show();
            _uiController.PlayerInfoPanel.OnTimerUpdated += UpdateTimerValue;
        }

        private void UpdateTimerValue(string value)
        {
            _timerHolder.text = value;
        }
        
        public void Close()
        {
            _uiController.PlayerInfoPanel.OnTimerUpdated -= UpdateTimerValue;
            _uiController.PlayerInfoPanel.Hide();
            gameObject.SetActive(false);
        }

        public void OnSettingsButtonClicked()
        {
            gameObject.SetActive(false);
            _uiController.ShowScreen(ScreenType.Options);
        }

        public void OnStoreButtonClicked()
        {
            gameObject.SetActive(false);
            _uiController.ShowScreen(ScreenType.Store);
        }

        /// <summary>
        /// The ad service calls back with success or failure; on success, energy is granted and the
        /// info panel is reset.
        /// </summary>
        public void OnFreeEnergyButtonClicked()
        {
            ApplicationController.Instance.UnityAds.WatchAd(OnWatchingAdSucceeded, OnWatchingAdFailed);
        }

        private void OnWatchingAdSucceeded()
        {
            ApplicationController.Instance.EnergyController.AddEnergyForWatchingAd();
            _uiController.PlayerInfoPanel.ResetPanel();
            GameLogger.WriteLog("Watching Add succeeded!");
        }

        private void OnWatchingAdFailed()
        {
            GameLogger.WriteError("Watching Failed!");
        }
    }
}
