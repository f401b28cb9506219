namespace Assets.Content.Scripts.AdsAndPurchasing
{
    /// <summary>
    /// The game's analytics calls, passed to the GoogleAnalyticsV4 component.
    /// </summary>
    public static class GoogleAnalyticsBridge
    {
        public static void LogScreen(string screenName)
        {
            GoogleAnalyticsV4.Instance.LogScreen(screenName);
        }

        /// <summary>
        /// Cup.OnMatchCompleted handler: the stage the user's cup reached.
        /// </summary>
        public static void LogCupStage(string stageText)
        {
            GoogleAnalyticsV4.Instance.LogEvent("Cup", "Stage", stageText, 0);
        }
    }
}
