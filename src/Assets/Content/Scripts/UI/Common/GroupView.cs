using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Common
{
    /// <summary>
    /// The group table of the group stage screen: one row per team of a group.
    /// </summary>
    public class GroupView : MonoBehaviour
    {
        [SerializeField] private TeamInGroupView[] _teamsInGroup;
        [SerializeField] private Text _groupLabel;
        [SerializeField] private Text _currentGroupMatchNumber;

        public TeamInGroupView[] TeamsInGroup { get { return _teamsInGroup; } }
        public Text GroupLabel { get { return _groupLabel; } }
        public Text CurrentGroupMatchNumber { get { return _currentGroupMatchNumber; } }
    }
}
