namespace Assets.Content.Scripts.AdsAndPurchasing
{
    /// <summary>
    /// What a watched rewarded ad pays for: a revived match, free energy, doubled match points.
    /// </summary>
    public enum WatchAdReason
    {
        Revive,
        Energy,
        DoublePoints
    }
}
