using System;
using UnityEngine;

namespace Assets.Content.Scripts.AdsAndPurchasing
{
    /// <summary>
    /// The in-app purchase service, made from a prefab once the server provider is ready. It sets
    /// itself up in Awake; buying and restoring go to the billing service.
    /// </summary>
    public class UnityIAP : MonoBehaviour
    {
        public static UnityIAP Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// onResult gets the billing service's answer: true only when the product was paid.
        /// </summary>
        public void Buy(string productId, Action<bool> onResult)
        {
            BillingStandIn.Purchase(productId, onResult);
        }

        public void Restore(Action<string[]> onRestored)
        {
            BillingStandIn.Restore(onRestored);
        }
    }
}
