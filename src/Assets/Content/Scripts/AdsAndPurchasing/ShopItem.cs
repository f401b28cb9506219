using System;
using UnityEngine;

namespace Assets.Content.Scripts.AdsAndPurchasing
{
    /// <summary>
    /// One store product (its id is set on the prefab), bought through UnityIAP.
    /// </summary>
    public class ShopItem : MonoBehaviour
    {
        [SerializeField] private string _productId;

        /// <summary>
        /// onResult is true only when the purchase was paid; false also without the IAP service.
        /// </summary>
        public void Buy(Action<bool> onResult)
        {
            if (!UnityIAP.Instance)
            {
                onResult(false);
                return;
            }
            UnityIAP.Instance.Buy(_productId, onResult);
        }
    }
}
