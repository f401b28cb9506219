namespace Assets.Content.Scripts.Core.RewardSystem
{
    /// <summary>
    /// The value indexes the match bets.
    /// </summary>
    public enum MatchBetLevel
    {
        First,
        Second,
        Third
    }
}
