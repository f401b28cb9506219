namespace Assets.Content.Scripts.AdsAndPurchasing
{
    /// <summary>
    /// The game's analytics calls, passed to the GoogleAnalyticsV4 component when it exists.
    /// </summary>
    public static class GoogleAnalyticsBridge
    {
        public static void LogScreen(string screenName)
        {
            if (GoogleAnalyticsV4.Instance)
            {
                GoogleAnalyticsV4.Instance.LogScreen(screenName);
            }
        }

        /// <summary>
        /// Cup.OnMatchCompleted handler: the stage the user's cup reached.
        /// </summary>
        public static void LogCupStage(string stageText)
        {
            if (GoogleAnalyticsV4.Instance)
            {
                GoogleAnalyticsV4.Instance.LogEvent("Cup", "Stage", stageText, 0);
            }
        }
    }
}
