/*
 * Wires a button to buy a shop item and, on a successful purchase, updates the ad state through
 * AdMob. Each time the object is enabled, the button's visibility and interactability are
 * refreshed from AdMob's purchase flag.
 */
using Assets.Content.Scripts.AdsAndPurchasing;
using UnityEngine;
using UnityEngine.UI;

public class NoAdButton : MonoBehaviour
{
    public ShopItem item;

    [SerializeField] private Button _button;
    [SerializeField] private bool _hideButtonIfPurchased;

    public void SetListeners()
    {
        // Removing before adding keeps a single Buy listener if SetListeners is called again after
        // Awake.
        _button.onClick.RemoveListener(Buy);
        _button.onClick.AddListener(Buy);
    }

    private void Awake()
    {
        SetListeners();
    }

    private void OnEnable()
    {
        if (_hideButtonIfPurchased)
        {
            _button.gameObject.SetActive(AdMob.NoAdsIsAlreadyPurchased);
        }

        _button.interactable = AdMob.NoAdsIsAlreadyPurchased;
    }

    private void Buy()
    {
        item.Buy((bool success) => 
        {
            if(success)
            {
                SetAdsActivityState(1);
                GameLogger.WriteLog("Buying Success");
            }
        });
    }

    private static void SetAdsActivityState(int stateIndex)
    {
        AdMob.SetAdsActivityState(stateIndex);
    }
}
