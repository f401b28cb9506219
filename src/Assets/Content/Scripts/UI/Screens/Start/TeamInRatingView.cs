/*
 * One row of a rating list. It exposes its position, icon, name and points widgets, and lets
 * callers recolor the texts, tint and show the position frame, and toggle a highlighted
 * background.
 */
using Assets.Content.Scripts.UI.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.Start
{
    public class TeamInRatingView : MonoBehaviour, IRatingElement
    {
        [SerializeField]
        private Text _positionHolder;
        [SerializeField]
        private Image _positionFrameHolder;
        [SerializeField]
        private Image _iconHolder;
        [SerializeField]
        private Text _nameHolder;
        [SerializeField]
        private Text _pointsHolder;
        [SerializeField]
        private GameObject _highlightedBackground;

        [SerializeField]
        private Image _positionIndicatorHolder;

        public Text PositionHolder => _positionHolder;

        public Image IconHolder => _iconHolder;

        public Text NameHolder => _nameHolder;

        public Text PointsHolder => _pointsHolder;


        /// <summary>
        /// Turning the highlight on also forces white text. Turning it off leaves the text colors
        /// as they were.
        /// </summary>
        public void SetHighlightedBackgroundState(bool state)
        {
            _highlightedBackground.SetActive(state);
            if (state)
            {
                SetTextColor(Color.white);
            }
        }

        /// <summary>
        /// Recolors position, name and points together; the frame is handled separately by
        /// SetPositionFrame.
        /// </summary>
        public void SetTextColor(Color color)
        {

            _positionHolder.color = color;
            _nameHolder.color = color;
            _pointsHolder.color = color;
        }

        /// <summary>
        /// Tinting the frame always makes it visible too.
        /// </summary>
        public void SetPositionFrame(Color color)
        {
            _positionFrameHolder.color = color;
            _positionFrameHolder.gameObject.SetActive(true);
        }

        /// <summary>
        /// Replaces the stored Image reference only when both the current holder and the argument
        /// are non-null.
        /// </summary>
        public void SetPositionInmdicator(Image indicator)
        {
            if (_positionIndicatorHolder != null && indicator != null)
            {
                _positionIndicatorHolder = indicator;
            }
        }

        public void SetActiveState(bool state)
        {
        }
    }
}
