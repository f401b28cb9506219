using Assets.Content.Scripts.UI.Screens.Rating;
using UnityEngine;

namespace Assets.Content.Scripts.UI.Common
{
    /// <summary>
    /// A rating row for teams and players. Rows alternate between two backgrounds.
    /// </summary>
    public class ElementInRatingView : PlayerInRatingView
    {
        [SerializeField] private GameObject _evenBackground;

        public void SetBackGraund(bool isEven)
        {
            _evenBackground.SetActive(isEven);
        }
    }
}
