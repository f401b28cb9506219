/*
 * Exposes the four statistic labels as read-only Text references; callers write the numbers into
 * them, and the view formats nothing itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Common
{
    /// <summary>
    /// The competition statistics of the tournament result screens.
    /// </summary>
    public class CupStatisticsView : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the Unity inspector; a field left empty makes its property return null.
        /// </summary>
        [SerializeField] private Text _goalsValue;
        [SerializeField] private Text _missesValue;
        [SerializeField] private Text _shotsValue;
        [SerializeField] private Text _matchesValue;

        public Text GoalsValue { get { return _goalsValue; } }
        public Text MissesValue { get { return _missesValue; } }
        public Text ShotsValue { get { return _shotsValue; } }
        public Text MatchesValue { get { return _matchesValue; } }
    }
}
