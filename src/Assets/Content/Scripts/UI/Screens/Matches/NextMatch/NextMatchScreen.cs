/*
 * Runs the quick-match search screen. It fills in the local player's side, joins the PvP lobby and
 * waits for an opponent, then shows the opponent and counts down to the start message. The
 * ScreenStatus setter is where the title and guest panels switch, and moving to WaitingForTimer
 * starts the countdown coroutine. The lobby's opponent-connected event moves the screen from
 * LoadingOpponent to WaitingForTimer, and the coroutine finishes by setting StartMatch. The
 * TimerSeconds setter rewrites the title on every change, so each decrement refreshes the
 * countdown text.
 */
using System.Collections;
using Assets.Content.Scripts.AdsAndPurchasing;
using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.Core.PvP.Player;
using Assets.Content.Scripts.Extensions;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider;
using Assets.Content.Scripts.UI.Common;
using Assets.Content.Scripts.UI.Screens.Matches.QuickMatch;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.Matches.NextMatch
{
    public class NextMatchScreen : MonoBehaviour, IScreen
    {

        /// <summary>
        /// The screen moves through these states in declaration order: searching, counting down,
        /// then started.
        /// </summary>
        public enum NextMatchScreenStatus
        {
            LoadingOpponent,
            WaitingForTimer,
            StartMatch
        }

        [SerializeField]
        private UIController _uiController;

        [Header("Screen State Label")]
        [SerializeField]
        private Text Title;

        [Header("Players Info")]
        [SerializeField]
        private Text homePlayerName;
        [SerializeField]
        private Text homePlayerPoints;
        [SerializeField]
        private Image homePlayerFlag;
        [SerializeField]
        private Text _homeTeamNameHolder;
        [SerializeField]
        private Image _homeTeamIconHolder;       

        [SerializeField]
        private Text guestPlayerName;
        [SerializeField]
        private Text guestPlayerPoints;
        [SerializeField]
        private Image guestPlayerFlag;
        [SerializeField]
        private Text _guestTeamNameHolder;
        [SerializeField]
        private Image _guestTeamIconHolder;

        [Header("Guest Team Pannels")]
        [SerializeField]
        private GameObject guestTeamPannel;
        [SerializeField]
        private GameObject guestTeamLoadingPannel;
        [SerializeField]
        private Transform guestTeamLoadingImage;

        [SerializeField]
        private Animator _startGameAnimator;       

        NextMatchScreenStatus _screenStatus;
        PlayerInformation _homePlayerInformation;
        PvPPlayerInfo _guestPlayerInformation;

        Vector2 _homePanelPosition;
        Vector2 _guestPanelPosition;

        /// <summary>
        /// The starting countdown in seconds. Initialize overwrites it from the lobby's delay, so
        /// the inspector value holds only until then.
        /// </summary>
        [SerializeField]
        int timerSeconds = 5;
        [SerializeField]
        string _runAnimationTrigger = "Run";

        /// <summary>
        /// Assigning through this property also rewrites Title, while Initialize assigns the field
        /// directly and leaves the title alone.
        /// </summary>
        public int TimerSeconds
        {
            get { return timerSeconds;}
            set 
            { 
                timerSeconds = value;
                Title.text = string.Format("The match starts in {0} sec", timerSeconds);
            }
        }
        public NextMatchScreenStatus ScreenStatus
        {
            get { return _screenStatus; }
            set
            {
                _screenStatus = value;
                // LoadingOpponent hides the guest team panel behind the loading panel, and
                // WaitingForTimer swaps them back and starts the countdown. StartMatch only
                // changes the title.
                switch (_screenStatus)
                {
                    case NextMatchScreenStatus.LoadingOpponent:
                        Title.text = "Prepare for the match!";
                        guestTeamPannel.SetActive(false);
                        guestTeamLoadingPannel.SetActive(true);                        
                        break;
                    case NextMatchScreenStatus.WaitingForTimer:
                        Title.text = string.Format("The match starts in {0} sec", TimerSeconds);
                        guestTeamPannel.SetActive(true);
                        guestTeamLoadingPannel.SetActive(false);                       
                        TimerStart();
                        break;
                    case NextMatchScreenStatus.StartMatch:
                        Title.text = "Lets go! Do your best!";
                        break;
                }
       
            }
        }

        public void Initialize()
        {
            _uiController.PlayerInfoPanel.Hide();
            // If the lobby delay is fractional, the cast truncates toward zero, so 3.7 gives 3.
            timerSeconds = (int)(ApplicationController.Instance.PvPMatchLobby._afterPlayerConnectedDelay);
            // Clears any pending run trigger so this screen starts without it.
            _startGameAnimator.ResetTrigger(_runAnimationTrigger);
            // Set before subscribing and joining, so the loading panel is already showing when the
            // opponent search begins.
            ScreenStatus = NextMatchScreenStatus.LoadingOpponent;
            ApplicationController.Instance.PvPMatchLobby.OnOpponentConnected += OnOpponentSet;
            _homePlayerInformation = _uiController.GetData.PlayerInformation;
            ApplicationController.Instance.PvPNetworkClient.JoinLobby(PvPMatchCode.SimpleMatch);
            UpdateCurrentMatchHomePlayersInfo();
            GoogleAnalyticsBridge.LogScreen("Quick_Match_Searching_for_opponent");
        }

        /// <summary>
        /// When the lobby reports a connection, reads the opponent, fills in the guest side, then
        /// starts the countdown through the status change.
        /// </summary>
        void OnOpponentSet()
        {
            _guestPlayerInformation = ApplicationController.Instance.PvPMatchLobby.OpponentPlayerInfo;
            UpdateCurrentMatchGuestPlayersInfo();
            ScreenStatus = NextMatchScreenStatus.WaitingForTimer;
        }

        void UpdateCurrentMatchHomePlayersInfo()
        {
            // The home name always gets a "player" prefix, so a name of "42" shows "player42".
            homePlayerName.text = $"player{_homePlayerInformation.Name}";

            homePlayerPoints.text = _homePlayerInformation.Ranking.ToString();

            homePlayerFlag.sprite = ApplicationController.Instance.ContentProvider.GetCountryFlag(_homePlayerInformation.CountryId);

            // The team name and icon come from PvPTeamsManager.MyTeamId, not from the player data.
            _homeTeamNameHolder.text = ApplicationController.Instance.ContentProvider.GetTeamName(ApplicationController.Instance.PvPTeamsManager.MyTeamId);
            _homeTeamIconHolder.sprite = ApplicationController.Instance.ContentProvider.GetTeamIcon(ApplicationController.Instance.PvPTeamsManager.MyTeamId);
        }

        void UpdateCurrentMatchGuestPlayersInfo()
        {
            guestPlayerName.text = _guestPlayerInformation.Name;            

            guestPlayerPoints.text = _guestPlayerInformation.Rank.ToString();

            guestPlayerFlag.sprite = ApplicationController.Instance.ContentProvider.GetCountryFlag(_guestPlayerInformation.CountryId);

            // The guest team name comes from the lobby's OpponentTeam, while its icon uses the
            // opponent player's TeamId.
            _guestTeamNameHolder.text = ApplicationController.Instance.PvPMatchLobby.OpponentTeam.Name;
            _guestTeamIconHolder.sprite = ApplicationController.Instance.ContentProvider.GetTeamIcon(_guestPlayerInformation.TeamId);
        }        

        void TimerStart()
        {
            // The coroutine runs on this MonoBehaviour, so Unity stops it if the GameObject is
            // deactivated or destroyed.
            StartCoroutine(TimerTick(timerSeconds));
        }

        IEnumerator TimerTick(int waitSeconds)
        {
            // Counts down through the property so the title updates every second: 5 shows 4, 3, 2,
            // 1, 0 over five seconds before StartMatch. A starting value of 0 or less goes
            // straight to StartMatch without waiting.
            while (TimerSeconds > 0)
            {
                yield return new WaitForSeconds(1);
                TimerSeconds--;
            }
            ScreenStatus = NextMatchScreenStatus.StartMatch;         
        }

        void PlayAnimation()
        {
            _startGameAnimator.SetTrigger(_runAnimationTrigger);
        }        
    }
}
