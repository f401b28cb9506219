/*
 * Drives the PvP cup screen. It reads the cup state from ApplicationController's PvPCup and
 * decides whether the main or the next panel stands for the coming match. It then fills team and
 * player info and stage labels, and moves the Animator between bool states that exclude each
 * other. Initialize calls checkCupStatus, which branches on status to the intro alert, the panel
 * layout or the win sequence, then subscribes to opponent connection. The PlayerPrefs string
 * "isCupWinSeen" carries over between openings, recording whether the last won match has already
 * been animated. The OK, Next, Fight and Home buttons re-enter this flow.
 */
using Assets.Content.Scripts.AdsAndPurchasing;
using Assets.Content.Scripts.Core.Data;
using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.Core.PvP.Content;
using Assets.Content.Scripts.Core.PvP.Core;
using Assets.Content.Scripts.Core.PvP.Networking;
using Assets.Content.Scripts.Core.PvP.Player;
using Assets.Content.Scripts.Tutorial;
using Assets.Content.Scripts.UI.Widgets;
using Assets.Content.Scripts.UI.Widgets.ContentViews;
using Assets.Content.Scripts.UI.Widgets.Messages;
using Assets.Content.Scripts.UI.Windows;
using Assets.Content.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider;
using System;
using Assets.Content.Scripts.UI.Widgets.Localized;
using Assets.Content.Scripts.Core.Networking;
using UnityEngine.EventSystems;

namespace Assets.Content.Scripts.UI.Screens {
    public class PVPCupScreen : MonoBehaviour, IScreen {

        ///Serializable fields
        [SerializeField]
        UIController _uiController;
        [Header("Screen Elements")]
        [SerializeField] private GameObject nextButton;
        [SerializeField] private Text alertInfoText;
        [SerializeField] private Text alertInfoHeader;
        [SerializeField] private Text alertButtonText;

        [SerializeField]
        private Animator currentAnimator;

        [SerializeField] private GameObject alertWindow;

        [SerializeField] private Text reward;
        [SerializeField] private Text cupLVL;

        [SerializeField] private Text nextReward;
        [SerializeField] private Text nextLVL;

        [SerializeField] private GameObject mainPannelObject;

        [SerializeField] private PannelInPVPCupView mainPannel;
        [SerializeField] private PannelInPVPCupView nextPannel;

        /// <summary>
        /// Third panel beside the two real ones; its label (fakeStageLable) is written only when
        /// the next panel holds the coming match, and then shows the stage after it.
        /// </summary>
        [SerializeField] private GameObject FakePannel;
        [SerializeField] private Text fakeStageLable;

        ///Non Serializable fields
        private PvPMatch _currentPvPMatch;
        private PvPMatch _previousPvPMatch;

        private PvPCupStatusCode _PvPCupStatus;

        /// <summary>
        /// Both are copied from PvPCupParameters in InitCupInformation; index 0 is the first match,
        /// and an index equal to or above the count means every match is won.
        /// </summary>
        private int _currentPvPMatchIndex = 0;
        private int _pvpMatchesCount = 0;

        private PlayerInformation _homePlayerInformation;
        private PvPPlayerInfo _guestPlayerInformation;

        /// <summary>
        /// True when mainPannel stands for the coming match; false during the NextStage transition,
        /// where mainPannel shows the won match and nextPannel takes the coming one. findOpponent,
        /// OnOpponentSet and setStageLables all pick their panel by it.
        /// </summary>
        bool isMainPannelAcive = false;

        /// <summary>
        /// Set only by the Lose branch, so that the OK button resets the cup before checking status
        /// again.
        /// </summary>
        bool isCupLost = false;

        /// <summary>
        /// Limits the intro alert to once per cup. OK re-runs checkCupStatus, and without this flag
        /// the index-0 branch would reopen the alert on every press. Lose and Won clear it for the
        /// next cup.
        /// </summary>
        private bool isInitCupScreenCheck = false;

        public void Initialize() {
            // Replaces any serialized Animator with the one on this GameObject, before any
            // setAnimatorBool call.
            currentAnimator = gameObject.GetComponent<Animator>();
            setAnimatorBool("Idle");

            // Must run before the home info update below, because it loads
            // _homePlayerInformation.
            checkCupStatus();

            // One-shot subscription: OnOpponentSet removes itself after the first opponent
            // arrives.
            ApplicationController.Instance.PvPMatchLobby.OnOpponentConnected += OnOpponentSet;

            UpdateCurrentMatchHomePlayersInfo();

            ApplicationController.Instance.UiController.PlayerInfoPanel.Activate();
            ApplicationController.Instance.UiController.PlayerInfoPanel.Show();

            // Level and match index are zero-based and logged one-based, e.g. level 2, index 3
            // logs level(3) and match(4.
            GoogleAnalyticsBridge.LogScreen("PvP_Cup:_level(" + (ApplicationController.Instance.PvPCup.PvPCupParameters.Level + 1) + ")_match(" + (ApplicationController.Instance.PvPCup.PvPCupParameters.CurrentPvPMatchIndex + 1));
        }

        private void initCupScreenCheck()
        {
            Debug.Log("Init");
            // Needs _pvpMatchesCount, which the InProgress branch loads through InitCupInformation
            // before calling here.
            alertInfoText.text = "Win " + _pvpMatchesCount + " matches\nto get reward";
            alertInfoHeader.text = "CUP";
            alertButtonText.text = "OK";
            // After OK the Animator goes back to Idle and checkCupStatus runs again; with the flag
            // now set it reaches checkPreviousMatchStatus.
            setAnimatorBool("AlertWindow");

            isInitCupScreenCheck = true;
        }

        private void InitCupInformation() {
            _currentPvPMatchIndex = ApplicationController.Instance.PvPCup.PvPCupParameters.CurrentPvPMatchIndex;
            _pvpMatchesCount = ApplicationController.Instance.PvPCup.PvPCupParameters.PvPMatchesCount;

            reward.text = ApplicationController.Instance.PvPCup.CurrentCupReward.ToString();
            nextReward.text = ApplicationController.Instance.PvPCup.NextCupReward.ToString();

            cupLVL.text = string.Format("LVL {0}", ApplicationController.Instance.PvPCup.PvPCupParameters.Level);
            // The next panel shows the level one above the current one.
            nextLVL.text = string.Format("LVL {0}", ApplicationController.Instance.PvPCup.PvPCupParameters.Level + 1);

            // Loaded here because the home info update reads its CountryId and Name.
            _homePlayerInformation = _uiController.GetData.PlayerInformation;
        }

        private void checkCupStatus() {
            // Snapshot of the status; OK re-reads it after a reset.
            _PvPCupStatus = ApplicationController.Instance.PvPCup.PvPCupStatus;

            switch (_PvPCupStatus) {
                //Cup in process
                case PvPCupStatusCode.InProgress:
                    nextButton.SetActive(false);
                    Debug.Log(isInitCupScreenCheck);

                    InitCupInformation();

                    // The first match of a cup opens the intro alert first; the panels are set
                    // only after OK.
                    if (_currentPvPMatchIndex == 0 && !isInitCupScreenCheck) {
                        initCupScreenCheck();
                    } else
                    {
                        checkPreviousMatchStatus();
                    }

                    break;
                //Cup lose 
                case PvPCupStatusCode.Lose:
                    // The Lose branch loads no cup info. It shows only the alert and the home
                    // info; OK then calls ResetPvPCup(false) and checks again.
                    alertInfoHeader.text = "You lose";
                    alertButtonText.text = "TRY AGAIN";
                    setAnimatorBool("AlertWindow");
                    isCupLost = true;
                    _homePlayerInformation = _uiController.GetData.PlayerInformation;

                    isInitCupScreenCheck = false;

                    break;
                //If Won
                case PvPCupStatusCode.Won:
                    InitCupInformation();
                    // Re-enables the intro alert for the cup that starts after the win.
                    isInitCupScreenCheck = false;
                    winLogic();
                    
                    break;
            }
        }

        private void checkPreviousMatchStatus() {
            // Supplies the score and guest info that the win branches show.
            _previousPvPMatch = ApplicationController.Instance.PvPCup.PreviousPvPMatch;
            Debug.Log("_currentPvPMatchIndex = " + _currentPvPMatchIndex); 
            //First match rules
            if (_currentPvPMatchIndex == 0) {
                // Fresh cup: the main panel holds the first match and the next panel is locked.
                mainPannel.CupPannelStatusProperty = CupPannelStatus.Start;
                nextPannel.CupPannelStatusProperty = CupPannelStatus.UnActive;
                // A new cup shows again the panels that the last cup's final hid.
                nextPannel.gameObject.SetActive(true);
                FakePannel.SetActive(true);

                isMainPannelAcive = true;
            } //Common match rules (for example 1/16)
            else if (_currentPvPMatchIndex < _pvpMatchesCount) {
                // "false" is written only by OnOpponentSet, so this branch runs once after a match
                // was found. PlayerPrefs.GetString returns "" for a missing key, so a first run
                // takes the else branch.
                if (PlayerPrefs.GetString("isCupWinSeen") == "false") {
                    UpdatePreviousMatchGuestPlayersInfo();
                    // Main panel shows the won match with its score, the next panel the coming
                    // match, and NextStage animates between them.
                    mainPannel.CupPannelStatusProperty = CupPannelStatus.Win;
                    setGameScore();

                    nextPannel.CupPannelStatusProperty = CupPannelStatus.Start;

                    isMainPannelAcive = false;

                    setAnimatorBool("NextStage");

                    // Stops later openings from replaying the transition until another opponent is
                    // found.
                    PlayerPrefs.SetString("isCupWinSeen", "true");

                    // The coming match is the final, so there is no later stage to show; e.g.
                    // count 4, index 3.
                    if (_currentPvPMatchIndex == _pvpMatchesCount - 1) {
                        FakePannel.SetActive(false);
                    }

                } else {
                    // Win already shown: the main panel itself holds the coming match.
                    mainPannel.CupPannelStatusProperty = CupPannelStatus.Start;
                    nextPannel.CupPannelStatusProperty = CupPannelStatus.UnActive;

                    isMainPannelAcive = true;

                    // The coming match is the final, so the locked panel behind it is hidden.
                    if (_currentPvPMatchIndex == _pvpMatchesCount - 1) {
                        nextPannel.gameObject.SetActive(false);
                    }
                }
            } //Champion rules
            else if (_currentPvPMatchIndex >= _pvpMatchesCount) {
                // Champion: the last win and its score stay on the main panel, and the next panel
                // is hidden.
                UpdatePreviousMatchGuestPlayersInfo();
                mainPannel.CupPannelStatusProperty = CupPannelStatus.Win;
                setGameScore();

                isMainPannelAcive = true;

                nextPannel.gameObject.SetActive(false);
            }

            setStageLables();
        }

        private void setStageLables() {

            string mainPannelLable = string.Empty;
            string lockedPannelLable = string.Empty;
            string fakePannelLable = string.Empty;

            // Count 4: index 1 gives 2 (main "PLAY OFF 1/4", fake "1/8", locked "1/2"), index 3
            // gives 0 ("FINAL", fake "1/2", no locked label), index 4 gives -1 ("CHAMPION").
            int stagesLeft = _pvpMatchesCount - _currentPvPMatchIndex - 1;
            Debug.Log(stagesLeft);

            if (stagesLeft == 0) {
                mainPannelLable = "FINAL";
                fakePannelLable = "PLAY OFF 1/" + Mathf.Pow(2f, stagesLeft + 1);
            } else if (stagesLeft > 0) {
                mainPannelLable = "PLAY OFF 1/" + Mathf.Pow(2, stagesLeft);
                fakePannelLable = "PLAY OFF 1/" + Mathf.Pow(2, (stagesLeft + 1));
                if (stagesLeft - 1 != 0) {
                    lockedPannelLable = "PLAY OFF 1/" + Mathf.Pow(2, stagesLeft - 1);
                } else {
                    lockedPannelLable = "FINAL";
                }
            } else {
                mainPannelLable = "CHAMPION";
            }
            Debug.Log(fakePannelLable + ", " + mainPannelLable + ", " + lockedPannelLable);
            Debug.Log("isMainPannelAcive = " + isMainPannelAcive);
            // Main active: main shows the coming stage and next the one after. Otherwise labels
            // shift one panel along, with the fake panel taking the stage after next.
            if (isMainPannelAcive) {
                mainPannel.cupStageText.text = mainPannelLable;
                nextPannel.cupStageText.text = lockedPannelLable;
            } else {
                mainPannel.cupStageText.text = fakePannelLable;
                nextPannel.cupStageText.text = mainPannelLable;
                fakeStageLable.text = lockedPannelLable;
            }

        }

        //Fight Button Click
        public void findOpponent() {
            // The Search state goes on whichever panel holds the coming match.
            ApplicationController.Instance.PvPNetworkClient.JoinLobby(PvPMatchCode.CupMatch);
            if (isMainPannelAcive) {
                mainPannel.CupPannelStatusProperty = CupPannelStatus.Search;
            } else {
                nextPannel.CupPannelStatusProperty = CupPannelStatus.Search;
            }
        }

        private void setGameScore() {
            // Reads _previousPvPMatch, so it is called only after checkPreviousMatchStatus has
            // loaded it.
            mainPannel.scorePannel.homeScore.text = _previousPvPMatch.HomeScore.ToString();
            mainPannel.scorePannel.guestScore.text = _previousPvPMatch.GuestScore.ToString();
        }

        private void OnOpponentSet() {
            _guestPlayerInformation = ApplicationController.Instance.PvPMatchLobby.OpponentPlayerInfo;
            UpdateCurrentMatchGuestPlayersInfo();
            if (isMainPannelAcive) {
                mainPannel.CupPannelStatusProperty = CupPannelStatus.Found;
            } else {
                nextPannel.CupPannelStatusProperty = CupPannelStatus.Found;
            }
            // The next status check after this match then plays the NextStage win transition once.
            PlayerPrefs.SetString("isCupWinSeen", "false");

            ApplicationController.Instance.PvPMatchLobby.OnOpponentConnected -= OnOpponentSet;
        }

        private void UpdateCurrentMatchHomePlayersInfo() {
            var homeTeamName = ApplicationController.Instance.ContentProvider.GetTeamName(ApplicationController.Instance.PvPTeamsManager.MyTeamId);
            var homeTeamIcon = ApplicationController.Instance.ContentProvider.GetTeamIcon(ApplicationController.Instance.PvPTeamsManager.MyTeamId);
            var homeCountryIcon = ApplicationController.Instance.ContentProvider.GetCountryFlag(_homePlayerInformation.CountryId);
            // The home name is prefixed with "player ", while guest names are shown as they are.
            var homeTeamPlayerName = "player " + _homePlayerInformation.Name;

            mainPannel.SetHomeTeamInfo(homeTeamName, homeTeamIcon, homeCountryIcon, homeTeamPlayerName);
            nextPannel.SetHomeTeamInfo(homeTeamName, homeTeamIcon, homeCountryIcon, homeTeamPlayerName);
        }
        private void UpdatePreviousMatchGuestPlayersInfo() {
            // The previous guest's team name comes from ContentProvider by TeamId, while the
            // current guest's comes from the lobby's OpponentTeam.
            var guestTeamName = ApplicationController.Instance.ContentProvider.GetTeamName(_previousPvPMatch.GuestPlayerInfo.TeamId);
            var guestTeamIcon = ApplicationController.Instance.ContentProvider.GetTeamIcon(_previousPvPMatch.GuestPlayerInfo.TeamId);
            var guestCountryIcon = ApplicationController.Instance.ContentProvider.GetCountryFlag(_previousPvPMatch.GuestPlayerInfo.CountryId);
            var guestTeamPlayerName = _previousPvPMatch.GuestPlayerInfo.Name;

            mainPannel.SetGuestTeamInfo(guestTeamName, guestTeamIcon, guestCountryIcon, guestTeamPlayerName);
            nextPannel.SetGuestTeamInfo(guestTeamName, guestTeamIcon, guestCountryIcon, guestTeamPlayerName);
        }
        private void UpdateCurrentMatchGuestPlayersInfo() {
            var guestTeamName = ApplicationController.Instance.PvPMatchLobby.OpponentTeam.Name;
            var guestTeamIcon = ApplicationController.Instance.ContentProvider.GetTeamIcon(_guestPlayerInformation.TeamId);
            var guestCountryIcon = ApplicationController.Instance.ContentProvider.GetCountryFlag(_guestPlayerInformation.CountryId);
            var guestTeamPlayerName = _guestPlayerInformation.Name;

            mainPannel.SetGuestTeamInfo(guestTeamName, guestTeamIcon, guestCountryIcon, guestTeamPlayerName);
            nextPannel.SetGuestTeamInfo(guestTeamName, guestTeamIcon, guestCountryIcon, guestTeamPlayerName);
        }

        public void OnHomeButtonClicked() {
            _uiController.ShowScreen(Assets.Content.Scripts.UI.Screens.ScreenType.Start);
        }

        public void onOKButtonClicked() {
            if (isCupLost) {
                // Only a lost cup is reset here; ResetPvPCup(true) belongs to the third Next click
                // after a win.
                ApplicationController.Instance.PvPCup.ResetPvPCup(false);
            }
            isCupLost = false;
            setAnimatorBool("Idle");
            // Re-reads the status, so after a reset or the intro alert the screen lays itself out
            // again.
            checkCupStatus();
        }

        private void winLogic() {
            Debug.Log("Win");
            checkPreviousMatchStatus();

            // Runs after the panel layout, so the Next button and WinStart come over the champion
            // or stage view.
            nextButton.SetActive(true);
            setAnimatorBool("WinStart");
        }

        public void onNextButtonClicked() {
            // Three clicks step the win sequence: WinFirstPart, then WinSecondPart, then clear all
            // three and reset the cup with true and go home. SetBool is used directly so WinStart
            // stays true while the parts are added.
            if (!currentAnimator.GetBool("WinFirstPart")) {
                currentAnimator.SetBool("WinFirstPart", true);
            } else if (!currentAnimator.GetBool("WinSecondPart")) {
                currentAnimator.SetBool("WinSecondPart", true);
            } else {
                //Reset settings
                currentAnimator.SetBool("WinFirstPart", false);
                currentAnimator.SetBool("WinSecondPart", false);
                currentAnimator.SetBool("WinStart", false);
                ApplicationController.Instance.PvPCup.ResetPvPCup(true);
                OnHomeButtonClicked();
            }
        }

        private void setAnimatorBool(string boolName) {
            // Clears all seven state bools so that only the requested one is true; a new state
            // bool has to be cleared here as well.
            currentAnimator.SetBool("NextStage", false);

            currentAnimator.SetBool("Idle", false);
            currentAnimator.SetBool("WinFirstPart", false);
            currentAnimator.SetBool("WinSecondPart", false);
            currentAnimator.SetBool("WinStart", false);
            currentAnimator.SetBool("NormalState", false);
            currentAnimator.SetBool("AlertWindow", false);

            currentAnimator.SetBool(boolName, true);
        }
    }
}
