/*
 * Builds a random opponent profile: a name, a random team id from the teams manager, a random
 * country from the database list, and a rank near the local player's. Unity's integer Random.Range
 * excludes its upper bound, and the methods below rely on that.
 */
using UnityEngine;
using Assets.Content.Scripts.System;

namespace Assets.Content.Scripts.Core.PvP.Player
{
    [global::System.Serializable]
    public class PvPPlayerInfoGenerator
    {
        [SerializeField]
        private int _playerNameLowerIndex = 11;
        [SerializeField]
        private int _playerNameUpperIndex = 11111;

        [Header("Possibilities")]
        [SerializeField]
        private int _fakeRealNamePossibilityFactor = 3;

        public PvPPlayerInfo CreatePvPPlayerInfo(int opponentRatingRange)
        {
            return new PvPPlayerInfo(GeneratePlayerName(), 
                ApplicationController.Instance.PvPTeamsManager.GetRandomTeamId(),
                GenerateCountry(), 
                GenerateRanking(opponentRatingRange));
        }

        private string GeneratePlayerName()
        {
            // With the default factor of 3 the draw is 1 or 2. A 1 gives a numbered name such as
            // player512 taken from [11, 11111), and a 2 gives a composed name, so each is about
            // equally likely.
            int randomValue = Random.Range(1, _fakeRealNamePossibilityFactor);
            return randomValue % _fakeRealNamePossibilityFactor - 1 == 0 ? $"player{Random.Range(_playerNameLowerIndex, _playerNameUpperIndex)}" : PvPRandomNameGenerator.GetRandomName();
        }

        private int GenerateCountry()
        {
            int randomValue = Random.Range(0, ApplicationController.Instance.DataBaseHolder.CountrysList.Count);
            return ApplicationController.Instance.DataBaseHolder.CountrysList[randomValue].countryId;
        }

        private int GenerateRanking(int opponentRatingRange)
        {
            // If the player's rank is at least the range, the offset spans [-range, range);
            // otherwise it spans only [0, range). Rank 100 with range 50 gives 50 to 149, and rank
            // 30 gives 30 to 79.
            int negativeComponenet = (ApplicationController.Instance.DataBaseHolder.PlayerInformation.Ranking - opponentRatingRange >= 0) ? -opponentRatingRange : 0;
            int randomOffset = Random.Range(negativeComponenet, opponentRatingRange);
            return ApplicationController.Instance.DataBaseHolder.PlayerInformation.Ranking + (randomOffset);
        }
    }
}
