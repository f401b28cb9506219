namespace Assets.Content.Scripts.AdsAndPurchasing
{
    /// <summary>
    /// What a watched rewarded ad pays for: a revived match.
    /// </summary>
    public enum WatchAdReason
    {
        Revive
    }
}
