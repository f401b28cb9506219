/*
 * Saved state of one cup: its match slots, the index of the next match to play, and the cup level.
 */
using Assets.Content.Scripts.Core.PvP.Core;
using UnityEngine;

namespace Assets.Content.Scripts.Core.PvP.OnlineCup
{
    [global::System.Serializable]
    public class PvPCupParameters
    {
        public int CurrentPvPMatchIndex { get; set; }
        public int PvPMatchesCount => PvPMatches.Length;
        public PvPMatch[] PvPMatches { get; set; }
        public int Level { get; set; }
    }
}
