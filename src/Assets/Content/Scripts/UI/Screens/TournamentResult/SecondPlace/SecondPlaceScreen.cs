/*
 * Result screen for a second-place finish that holds a team icon and a place-name field and closes
 * through UIController.
 */
using Assets.Content.Scripts.System.ServerProvider.SQLite;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.TournamentResult.SecondPlace
{
    public class SecondPlaceScreen : MonoBehaviour, IScreen
    {
        [SerializeField] private UIController _uiController;
        [Space]
        [SerializeField] private  Image _teamIconHolder;
        [SerializeField] private Text _teamPlaceNameHolder;
        
        public void Initialize()
        {
            
        }
        
        public void Close()
        {
            _uiController.CloseScreen();
        }
    }
}
