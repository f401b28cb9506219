/*
 * Fills one row of a group standings table from values a caller hands in. Each setter writes one
 * number or string into its Text or Image. The row's highlight object is switched through
 * IsHighlighted, which UIUtil's helpers set on and off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Common
{
    /// <summary>
    /// One row of the group table. The highlight object marks the user's team.
    /// </summary>
    public class TeamInGroupView : MonoBehaviour
    {
        [SerializeField] private Text _position;
        [SerializeField] private Image _icon;
        [SerializeField] private Text _name;
        [SerializeField] private Text _matches;
        [SerializeField] private Text _wins;
        [SerializeField] private Text _draws;
        [SerializeField] private Text _loses;
        [SerializeField] private Text _points;
        [SerializeField] private GameObject _highlight;

        public bool IsHighlighted
        {
            // Reads activeSelf, the object's own flag, so a highlight under an inactive parent
            // still reports true.
            get { return _highlight.activeSelf; }
            set { _highlight.SetActive(value); }
        }

        /// <summary>
        /// Each setter replaces the whole text with the value's default ToString, e.g. 12 shows as
        /// "12"; nothing is kept between calls.
        /// </summary>
        public void SetPosition(int position) { _position.text = position.ToString(); }
        public void SetIcon(Sprite icon) { _icon.sprite = icon; }
        public void SetName(string teamName) { _name.text = teamName; }
        public void SetMatches(int matches) { _matches.text = matches.ToString(); }
        public void SetWins(int wins) { _wins.text = wins.ToString(); }
        public void SetDraws(int draws) { _draws.text = draws.ToString(); }
        public void SetLoses(int loses) { _loses.text = loses.ToString(); }
        public void SetPoints(int points) { _points.text = points.ToString(); }
    }
}
