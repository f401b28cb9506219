using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Common
{
    /// <summary>
    /// A rating row for teams and players. Rows alternate between two backgrounds.
    /// </summary>
    public class ElementInRatingView : MonoBehaviour, IRatingElement
    {
        [SerializeField] private Text _positionHolder;
        [SerializeField] private Image _positionFrameHolder;
        [SerializeField] private Image _iconHolder;
        [SerializeField] private Text _nameHolder;
        [SerializeField] private Text _pointsHolder;

        [SerializeField] private GameObject _highlightedBackground;
        [SerializeField] private GameObject _evenBackground;

        public Text PositionHolder => _positionHolder;

        public Image IconHolder => _iconHolder;

        public Text NameHolder => _nameHolder;

        public Text PointsHolder => _pointsHolder;

        /// <summary>
        /// Turning the highlight on forces white text.
        /// </summary>
        public void SetHighlightedBackgroundState(bool state)
        {
            _highlightedBackground.SetActive(state);
            if (state)
            {
                SetTextColor(Color.white);
            }
        }

        public void SetBackGraund(bool isEven)
        {
            _evenBackground.SetActive(isEven);
        }

        public void SetTextColor(Color color)
        {
            _positionHolder.color = color;
            _nameHolder.color = color;
            _pointsHolder.color = color;
        }

        public void SetPositionFrame(Color color)
        {
            _positionFrameHolder.color = color;
            _positionFrameHolder.gameObject.SetActive(true);
        }

        public void SetActiveState(bool state)
        {
            gameObject.SetActive(state);
        }
    }
}
