/*
 * Drives one row of a rating list. It exposes the position, icon, name and points holders for
 * filling, and switches the row's highlight, text colour, position frame and visibility.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.Rating
{
    public class PlayerInRatingView : MonoBehaviour, IRatingElement
    {
        [SerializeField] private Text _positionHolder;
        [SerializeField] private Image _positionFrameHolder;
        [SerializeField] private Image _iconHolder;
        [SerializeField] private Text _nameHolder;
        [SerializeField] private Text _pointsHolder;

        [SerializeField] private GameObject _highlightedBackground;

        public Text PositionHolder { get { return _positionHolder; } }

        public Image IconHolder { get { return _iconHolder; } }

        public Text NameHolder { get { return _nameHolder; } }

        public Text PointsHolder { get { return _pointsHolder; } }

        public void SetHighlightedBackgroundState(bool state)
        {
            _highlightedBackground.SetActive(state);

            // Highlighting forces white text, but removing it leaves the colour as it was, so
            // callers must reset it through SetTextColor.
            if (state == true)
                SetTextColor(Color.white);
        }

        public void SetTextColor(Color color)
        {
            _positionHolder.color = color;
            _nameHolder.color = color;
            _pointsHolder.color = color;
        }

        /// <summary>
        /// Setting a colour also shows the frame; nothing in this class hides it again.
        /// </summary>
        public void SetPositionFrame(Color color)
        {
            _positionFrameHolder.color = color;
            _positionFrameHolder.gameObject.SetActive(true);
        }

        /// <summary>
        /// Toggles the whole row's GameObject, not just its contents.
        /// </summary>
        public void SetActiveState(bool state)
        {
            gameObject.SetActive(state);
        }
    }
}
