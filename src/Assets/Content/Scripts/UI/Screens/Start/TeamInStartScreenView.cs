/*
 * Holds the start screen's references to the team icon, big icon, name and team-count texts, and
 * exposes them read-only so a screen such as StartScreen can fill them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.Start
{
    public class TeamInStartScreenView : MonoBehaviour
    {
        [SerializeField]
        private Image _teamIconHolder;
        [SerializeField]
        private Text _teamNameHolder;
        [SerializeField]
        private Text _currentTeamNumberHolder;

        [SerializeField]
        private Text _totalTeamsNumberHolder;

        [SerializeField]
        private Image _bigIconTeam;

        public Image TeamIconHolder => _teamIconHolder;

        public Image BigIconTeam{ get { return _bigIconTeam; } }

        public Text TeamNameHolder => _teamNameHolder;

        public Text CurrentTeamNumberHolder => _currentTeamNumberHolder;

        public Text TotalTeamsNumberHolder => _totalTeamsNumberHolder;




    }
}
