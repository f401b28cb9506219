/*
 * Holds one PvP player's name, team, country and rank. All four are set once by the constructor,
 * are read-only outside the class, and the class is serializable.
 */
using UnityEngine;

namespace Assets.Content.Scripts.Core.PvP.Player
{
    [global::System.Serializable]
    public class PvPPlayerInfo 
    {
        public PvPPlayerInfo(string name, int teamId, int countryId, int rank)
        {
            Name = name;
            TeamId = teamId;
            CountryId = countryId;
            Rank = rank;
        }

        public string Name { get; private set; }
        public int TeamId { get; private set; }
        public int CountryId { get; private set; }
        public int Rank { get; private set; }
    }
}
