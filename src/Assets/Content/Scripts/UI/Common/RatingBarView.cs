using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Common
{
    /// <summary>
    /// The player's rating points, after an optional prefix such as " > ".
    /// </summary>
    public class RatingBarView : MonoBehaviour
    {
        [SerializeField] private Text _ratingValueHolder;

        public void SetRatingValue(int rating, string prefix)
        {
            _ratingValueHolder.text = prefix + rating;
        }
    }
}
