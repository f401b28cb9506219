/*
 * Drives the in-match HUD. Awake binds the two dive buttons to Dive, which sends the dive
 * direction over PvPNetworkClient, raises the local goalkeeper input through EventsHolder, and
 * then sends the keeper's position. Shot history is kept in two string arrays of
 * MatchController.TurnsPerMatch marks, one per side. ResetMatchStatistics fills both arrays with
 * "-", and SetUserStatistics and SetAIStatistics overwrite one turn's mark and rewrite the whole
 * Text. The disconnection window is rebuilt on each ShowDisconnectionWindow call.
 */
using System;
using System.Collections.Generic;
using Assets.Content.Scripts.Core.Match.MatchLogic;
using Assets.Content.Scripts.Core.Pawn;
using Assets.Content.Scripts.Core.PvP;
using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens._InMatchScreen
{
    /// <summary>
    /// The match HUD: score, team names and icons, one shot mark per turn for each side
    /// (O scored, X missed, - not taken yet), the goalkeeper's dive buttons and the
    /// disconnection window.
    /// </summary>
    public class InMatchView : MonoBehaviour
    {
        [SerializeField]
        private Text _userGoalsCount;
        [SerializeField]
        private Text _aiGoalsCount;
        [SerializeField]
        private Text _userTeamName;
        [SerializeField]
        private Text _aiTeamName;
        [SerializeField]
        private Image _userTeamIcon;
        [SerializeField]
        private Image _aiTeamIcon;
        [SerializeField]
        private Text _userShots;
        [SerializeField]
        private Text _aiShots;

        [SerializeField]
        private GameObject _menuCanvas;
        [SerializeField]
        private GameObject _controlCanvas;
        [SerializeField]
        private Button _diveLeftButton;
        [SerializeField]
        private Button _diveRightButton;

        [Header("Disconnection")]
        [SerializeField]
        private GameObject _disconnectionWindow;
        [SerializeField]
        private Text _disconnectionMessage;
        [SerializeField]
        private Image _disconnectedTeamIcon;
        [SerializeField]
        private Button _disconnectionConfirmButton;

        /// <summary>
        /// The marks persist between turns so that each update can redraw all of them. Call
        /// ResetMatchStatistics before a match; otherwise unset slots are null and join as empty
        /// strings.
        /// </summary>
        private readonly string[] _userShotMarks = new string[MatchController.TurnsPerMatch];
        private readonly string[] _aiShotMarks = new string[MatchController.TurnsPerMatch];

        public Text UserGoalsCount => _userGoalsCount;
        public Text AIGoalsCount => _aiGoalsCount;
        public Text UserTeamName => _userTeamName;
        public Text AITeamName => _aiTeamName;
        public Image UserTeamIcon => _userTeamIcon;
        public Image AITeamIcon => _aiTeamIcon;
        public GameObject MenuCanvas => _menuCanvas;
        public GameObject ControlCanvas => _controlCanvas;

        private void Awake()
        {
            _diveLeftButton.onClick.AddListener(() => Dive(PawnMoveDirection.Left));
            _diveRightButton.onClick.AddListener(() => Dive(PawnMoveDirection.Right));
        }

        /// <summary>
        /// In an online match the kicker's side, which decides the shot, gets the dive and where it
        /// put the keeper (nothing is sent outside a room).
        /// </summary>
        private static void Dive(PawnMoveDirection direction)
        {
            PvPNetworkClient.SendEvent(PvPNetworkEventCode.Event_GoalkeeperMoveStarted, new Dictionary<byte, object> { { 0, (int)direction } });
            EventsHolder.Instance.InvokeGoalkeeperInput(direction);
            // The position is read after InvokeGoalkeeperInput returns, so it reflects only what
            // its handlers changed synchronously.
            PvPNetworkClient.SendEvent(PvPNetworkEventCode.Event_GoalkeeperPlaced, new Dictionary<byte, object> { { 0, GoalKeeper.Share.transform.position } });
        }

        public void ResetMatchStatistics()
        {
            ResetShots(_userShotMarks, _userShots);
            ResetShots(_aiShotMarks, _aiShots);
        }

        public void SetUserStatistics(bool[] shotInfos, int turn)
        {
            SetShot(_userShotMarks, _userShots, shotInfos, turn);
        }

        public void SetAIStatistics(bool[] shotInfos, int turn)
        {
            SetShot(_aiShotMarks, _aiShots, shotInfos, turn);
        }

        /// <summary>
        /// The window stays until its button is pressed, which hides it and runs onConfirm.
        /// </summary>
        public void ShowDisconnectionWindow(string playerName, int teamId, Action onConfirm)
        {
            _disconnectionMessage.text = $"{playerName} left the match";
            _disconnectedTeamIcon.sprite = ApplicationController.Instance.ContentProvider.GetTeamIcon(teamId);
            // Clearing listeners first leaves one handler per showing; otherwise an earlier call's
            // onConfirm would also run on the next press.
            _disconnectionConfirmButton.onClick.RemoveAllListeners();
            _disconnectionConfirmButton.onClick.AddListener(() =>
            {
                // The window is hidden before onConfirm runs, so a handler that shows it again
                // leaves it open.
                _disconnectionWindow.SetActive(false);
                onConfirm();
            });
            _disconnectionWindow.SetActive(true);
        }

        /// <summary>
        /// Sudden-death turns wrap onto the same marks, as in HUDScreen.
        /// </summary>
        private static void SetShot(string[] marks, Text view, bool[] shotInfos, int turn)
        {
            // With N marks, turn N+2 writes slot 2 and replaces that mark.
            int slot = turn % MatchController.TurnsPerMatch;
            // shotInfos is read at the wrapped slot, not at turn, so it needs more entries than
            // the slot index. true shows O and false shows X.
            marks[slot] = shotInfos[slot] ? "O" : "X";
            view.text = string.Join(" ", marks);
        }

        private static void ResetShots(string[] marks, Text view)
        {
            for (var index = 0; index < marks.Length; index++)
            {
                marks[index] = "-";
            }

            // Joined with spaces, so five reset slots read "- - - - -".
            view.text = string.Join(" ", marks);
        }
    }
}
