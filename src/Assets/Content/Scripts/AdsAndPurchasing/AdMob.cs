using UnityEngine;

namespace Assets.Content.Scripts.AdsAndPurchasing
{
    /// <summary>
    /// Interstitial and rewarded ads, made from a prefab; it sets itself up. The no-ads purchase
    /// is kept in PlayerPrefs. As the callers read it, NoAdsIsAlreadyPurchased is true while the
    /// purchase is still available (ads are shown): they enable the buy button on true. After a
    /// paid purchase SetAdsActivityState(true or 1) records it, and the property turns false.
    /// </summary>
    public class AdMob : MonoBehaviour
    {
        private const string NoAdsSaveKey = "NO_ADS";

        public static bool NoAdsIsAlreadyPurchased => !NoAdsBought;

        private static bool NoAdsBought => PlayerPrefs.GetInt(NoAdsSaveKey, 0) == 1;

        public static void SetAdsActivityState(bool noAdsBought)
        {
            SetAdsActivityState(noAdsBought ? 1 : 0);
        }

        /// <summary>
        /// 1 records the no-ads purchase, 0 clears it.
        /// </summary>
        public static void SetAdsActivityState(int stateIndex)
        {
            PlayerPrefs.SetInt(NoAdsSaveKey, stateIndex);
        }

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            GameManager.OnShowAd += ShowInterstitial;
        }

        /// <summary>
        /// GameManager is made and initialized after this object, in the same boot step.
        /// </summary>
        private void Start()
        {
            if (GameManager.Instance)
            {
                GameManager.Instance.OnShowAdMobRewarded += ShowRewarded;
            }
        }

        private void OnDestroy()
        {
            GameManager.OnShowAd -= ShowInterstitial;
            if (GameManager.Instance)
            {
                GameManager.Instance.OnShowAdMobRewarded -= ShowRewarded;
            }
        }

        private void ShowInterstitial()
        {
            if (!NoAdsBought)
            {
                AdServiceStandIn.ShowInterstitial();
            }
        }

        /// <summary>
        /// A watched rewarded ad revives the match.
        /// </summary>
        private void ShowRewarded()
        {
            AdServiceStandIn.ShowRewarded(watched =>
            {
                if (watched)
                {
                    GameManager.Instance.RestartMatch(WatchAdReason.Revive);
                }
            });
        }
    }
}
