using System.Collections.Generic;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.StrikeLogic
{
    public enum StrikeType
    {
        Simple,
        Learned,
        Both
    }

    /// <summary>
    /// Keeps the player's strikes of this session, in the goal-relative frame (x sideways, z toward
    /// the goal), so the bot can replay them from another ball position.
    /// </summary>
    public static class StrikeLearningSystem
    {
        private static readonly List<StrikeData> _strikes = new List<StrikeData>();

        public static int CurrentStrikesCount => _strikes.Count;

        public static void RecordStrike(StrikeData strikeData)
        {
            _strikes.Add(strikeData);
        }

        /// <summary>
        /// Null while nothing is recorded.
        /// </summary>
        public static StrikeData GetRandomStrike()
        {
            return _strikes.Count == 0 ? null : _strikes[Random.Range(0, _strikes.Count)];
        }
    }
}
