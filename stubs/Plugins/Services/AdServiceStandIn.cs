// Stands in for the ad networks (Google Mobile Ads behind AdMob, Unity Ads): a rewarded ad is
// reported watched at once, an interstitial is one log line.
using System;
using UnityEngine;

public static class AdServiceStandIn
{
    public static void ShowRewarded(Action<bool> onFinished)
    {
        Debug.Log("[Ads] rewarded ad watched");
        onFinished?.Invoke(true);
    }

    public static void ShowInterstitial()
    {
        Debug.Log("[Ads] interstitial shown");
    }
}
