using System;
using UnityEngine;

namespace Assets.Content.Scripts.AdsAndPurchasing
{
    /// <summary>
    /// Rewarded video ads (the store's and the energy screen's free energy).
    /// </summary>
    public class UnityAds : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void Initialize()
        {
            Debug.Log("[UnityAds] initialized");
        }

        /// <summary>
        /// onSucceeded runs only when the ad service reports the ad watched to the end.
        /// </summary>
        public void WatchAd(Action onSucceeded, Action onFailed)
        {
            AdServiceStandIn.ShowRewarded(watched =>
            {
                if (watched)
                {
                    onSucceeded();
                }
                else
                {
                    onFailed();
                }
            });
        }
    }
}
