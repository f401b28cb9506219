/*
 * Serializable holder for the time allowed per shot and the number of shots in a match.
 */
using System;

namespace Assets.Content.Scripts.Core.Match.MatchLogic {
    [Serializable]
    public class MatchRules {

        public float TimePerShot{get; set;}
        public int ShotsCount{get; set;}
    }
}
