/*
 * Store screen for rewarded ads and two purchases, endless energy and no ads. Initialize sets each
 * button's interactivity from the ad-purchase and endless-energy state and shows the player info
 * panel. Watching an ad passes success and failure callbacks to UnityAds; success adds energy and
 * resets the info panel. Each purchase goes through a ShopItem whose callback gets a bool, and
 * only true applies the effect.
 */
using Assets.Content.Scripts.AdsAndPurchasing;
using Assets.Content.Scripts.System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.Store
{
    public class StoreScreen : MonoBehaviour,IScreen
    {
        [SerializeField]
        private UIController _uiController;

        [SerializeField]
        private ShopItem _noAdItem;
        [SerializeField]
        private ShopItem _endLessEnergyItem;
        [SerializeField]
        private Button _noAdButton;
        [SerializeField]
        private Button _watchAddButton;
        [SerializeField]
        private Button _endlessEnergyButton;


        public void Initialize()
        {
            InitializeButtonStates();
            _uiController.PlayerInfoPanel.Show(); 
        }

        public void Close()
        {
            _uiController.CloseScreen();
        }

        private void InitializeButtonStates()
        {
            _noAdButton.interactable = AdMob.NoAdsIsAlreadyPurchased;
            // Both energy-related buttons are disabled while endless energy is active.
            _watchAddButton.interactable = !Singleton<ApplicationController>.Instance.EnergyController.EndlessEnergyIsActive;
            _endlessEnergyButton.interactable = !Singleton<ApplicationController>.Instance.EnergyController.EndlessEnergyIsActive;


        }

        public void OnOptionsButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.Options);
        }


        public void OnWatchVideoButtonClicked()
        {
            // The outcome arrives later through OnWatchingAdSucceeded or OnWatchingAdFailed, not
            // as a return value.
            Singleton<ApplicationController>.Instance.UnityAds.WatchAd(OnWatchingAdSucceeded, OnWatchingAdFailed);
        }
        /// <summary>
        /// Adds the reward energy, resets the player info panel, then logs.
        /// </summary>
        private void OnWatchingAdSucceeded()
        {
             Singleton<ApplicationController>.Instance.EnergyController.AddEnergyForWatchingAd();
             _uiController.PlayerInfoPanel.ResetPanel();
            GameLogger.WriteLog($"Watching Add succeeded!");
        }

        private void OnWatchingAdFailed()
        {
                GameLogger.WriteError($"Watching Failed!");
        }

        public void OnBuyEnergyButtonClicked()
        {
            BuyEnergy();
            Debug.Log($"OnBuyEnergyButtonClicked");
        }
        public void OnRemoveAdsButtonClicked()
        {
            BuyNoAds();
            Debug.Log($"OnRemoveAdsButtonClicked");
        }

        private void BuyEnergy()
        {
            // Only a paid purchase (a == true) grants endless energy.
            _endLessEnergyItem.Buy(a =>{ if (a) OnEndlessEnergyPurchaseSucceeded();});
        }

        /// <summary>
        /// Switches endless energy on, then adds MaxEnergyAmount through AddEnergy.
        /// </summary>
        private void OnEndlessEnergyPurchaseSucceeded()
        {
            Singleton<ApplicationController>.Instance.EnergyController.SetEndlessEnergyActivityState(true);
            Singleton<ApplicationController>.Instance.EnergyController.AddEnergy(Singleton<ApplicationController>.Instance.EnergyController.MaxEnergyAmount);
        }

        private void BuyNoAds()
        {
            // Same pattern as BuyEnergy: a false result is ignored without logging.
            _noAdItem.Buy(a => { if (a) OnNoAdsPurchaseSucceeded();});
        
        }
        /// <summary>
        /// Logs first, then passes true to AdMob.SetAdsActivityState.
        /// </summary>
        private void OnNoAdsPurchaseSucceeded()
        {
            GameLogger.WriteLog($"No ads purchase succeeded!");
            AdMob.SetAdsActivityState(true);
        }


    }
}
