/*
 * A serializable pair of counts, total elements and high/low-from-current elements, set in the
 * inspector or through the constructor and read-only through the properties afterwards.
 */
using System;
using UnityEngine;

namespace Assets.Content.Scripts.UI.Screens.Rating
{
    [Serializable]
    public class PlayersRatingViewRule
    {
        [SerializeField] private int _totalElementsNumber;
        [SerializeField] private int _highLowFromCurrentElementsNumber;

        /// <summary>
        /// The values are stored as given; nothing checks for negative counts or for how the two
        /// relate.
        /// </summary>
        public PlayersRatingViewRule(int totalElementsNumber, int highLowFromCurrentElementsNumber)
        {
            _totalElementsNumber = totalElementsNumber;
            _highLowFromCurrentElementsNumber = highLowFromCurrentElementsNumber;
        }

        public int TotalElementsNumber { get { return _totalElementsNumber; } }
        public int HighLowFromCurrentElementsNumber { get { return _highLowFromCurrentElementsNumber; } }
    }
}
