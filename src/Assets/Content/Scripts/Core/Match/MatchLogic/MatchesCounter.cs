using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.MatchLogic
{
    /// <summary>
    /// Counts the player's finished matches across sessions.
    /// </summary>
    public static class MatchesCounter
    {
        private const string MatchesCountKey = "MATCHES_COUNT";

        public static void IncrementMatches()
        {
            PlayerPrefs.SetInt(MatchesCountKey, PlayerPrefs.GetInt(MatchesCountKey) + 1);
        }
    }
}
