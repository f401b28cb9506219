/*
 * Holds the text fields and finalist rows of one season card and switches it between its completed
 * and unfinished looks. HallOfFameScreen writes the texts through the getters, sets the state,
 * then reads IsCompleted to decide whether to fill the rows.
 */
using Assets.Content.Scripts.UI.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.HallOfFame
{
    public class SeasonInfoView : MonoBehaviour
    {
        [SerializeField]
        private GameObject _completedElementsRootGameObject;
        [SerializeField]
        private GameObject _unCompletedMaskRootGameObject;

        [Space]
        [SerializeField]
        private Text _daysLeftHolder;

        [Space]
        [SerializeField]
        private Text _nameHolder;
        [SerializeField]
        private Text _startDateHolder;
        [SerializeField]
        private Text _endDateHolder;

        [Space]
        [SerializeField]
        private ElementInRatingView[] _elementsInRatingViews;

        /// <summary>
        /// Defaults to false, so a card reads as unfinished until SetCompletedState is first
        /// called.
        /// </summary>
        private bool _isCompleted;
        
        public Text DaysLeftHolder
        {
            get
            {
                return _daysLeftHolder;
            }
        }
        
        public Text NameHolder
        {
            get
            {
                return _nameHolder;
            }
        }
        
        public Text StartDateHolder
        {
            get
            {
                return _startDateHolder;
            }
        }
        
        public Text EndDateHolder
        {
            get
            {
                return _endDateHolder;
            }
        }

        public bool IsCompleted
        {
            get
            {
                return _isCompleted;
            }
        }

        /// <summary>
        /// Returns the serialized array itself, so callers edit these rows in place.
        /// </summary>
        public ElementInRatingView[] ElementInRatingViews
        {
            get
            {
                return _elementsInRatingViews;
            }
        }
        
        /// <summary>
        /// Turns exactly one of the two roots on, the completed elements for true and the
        /// unfinished mask for false, and records the state that IsCompleted returns.
        /// </summary>
        public void SetCompletedState(bool state)
        {
            if (state)
            {
                _completedElementsRootGameObject.SetActive(true);
                _unCompletedMaskRootGameObject.SetActive(false);
                _isCompleted = true;
            }
            else
            {
                _completedElementsRootGameObject.SetActive(false);
                _unCompletedMaskRootGameObject.SetActive(true);
                _isCompleted = false;
            }
        }
    }
}
