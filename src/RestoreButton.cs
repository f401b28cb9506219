using Assets.Content.Scripts.AdsAndPurchasing;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "Restore purchases" in the options: asks the billing service for the products paid earlier
/// and delivers them again.
/// </summary>
public class RestoreButton : MonoBehaviour
{
    [SerializeField] private Button _button;

    /// <summary>
    /// Called on every options opening, so the listener is replaced rather than added again.
    /// </summary>
    public void SetListeners()
    {
        _button.onClick.RemoveListener(Restore);
        _button.onClick.AddListener(Restore);
    }

    private void Restore()
    {
        UnityIAP.Instance.Restore(productIds =>
        {
            foreach (var productId in productIds)
            {
                Store.Instance.Deliver(productId);
            }
        });
    }
}
