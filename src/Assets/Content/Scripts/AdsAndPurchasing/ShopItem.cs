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
        /// onResult is true only when the purchase was paid.
        /// </summary>
        public void Buy(Action<bool> onResult)
        {
            UnityIAP.Instance.Buy(_productId, onResult);
        }
    }
}
