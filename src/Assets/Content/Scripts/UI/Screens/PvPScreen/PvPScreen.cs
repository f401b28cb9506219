/*
 * Runs the PvP lobby screen, where the player picks one of their teams, sees its name, icon and
 * player model texture, and sends that choice with their profile to the opponent as a network
 * event. Initialize must run first: it caches the match lobby, restores the saved team, starts the
 * idle animation, refreshes the views and subscribes to opponent connections, which Close removes
 * again. Team numbers are team ids, cycled over the range from the smallest id through smallest id
 * + team count - 1. Each left or right click updates the view and model, saves the id and resends
 * the player info.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Content.Scripts.Core.Pawn;
using Assets.Content.Scripts.Core.PvP;
using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.Core.PvP.Core;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider.SQLite;
using Assets.Content.Scripts.UI.Screens.Start;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.PvPScreen
{
    public class PvPScreen : MonoBehaviour, IScreen
    {
        #region Serialize fields

        [SerializeField] private UIController _uiController;

        [SerializeField] private TeamInStartScreenView _teamInStartScreen;

        [SerializeField] private Text _energyValueHolder;

        [Header("Player Models")]
        [SerializeField] private SkinnedMeshRenderer _myPlayerModelMeshRenderer;
        [SerializeField] private SkinnedMeshRenderer _opponentPlayerModelMeshRendererIcon;

        [SerializeField] private PawnAnimatorControllerManager _pawnAnimatorControllerManager;

        #endregion Serialize fields

        #region Constant

        /// <summary>
        /// PlayerPrefs key under which the selected team id is kept between sessions.
        /// </summary>
        private const string CurrentTeamNumberSaveKey = "CURRENT_TEAM";

        #endregion Constant

        #region Fields

        private PvPMatchLobby _matchLobby;

        /// <summary>
        /// Holds a team id, not a list index; LoadCurrentTeamNumberInfo replaces this starting
        /// value during Initialize.
        /// </summary>
        private int _currentTeamNumber = 1;

        #endregion Fields

        #region Service methods

        private int TeamsNumber
        {
            get { return _uiController.GetData.TeamsList.Count; }
        }

        public void Initialize()
        {
            // Cached so that Close unsubscribes from the same lobby instance it subscribed to.
            _matchLobby = ApplicationController.Instance.PvPMatchLobby;

            // The opponent model stays hidden until UpdateOpponentPlayerModel runs on an opponent
            // connection.
            _opponentPlayerModelMeshRendererIcon.gameObject.SetActive(false);

            // Must come before the view and model updates, which both read _currentTeamNumber.
            LoadCurrentTeamNumberInfo();

            InitializePlayerModelAnimation();

            UpdateMyPlayerModel();
            UpdateTeamInStartScreenView();

            // Close removes this handler; calling Initialize twice without Close in between would
            // subscribe it twice.
            _matchLobby.OnOpponentConnected += UpdateOpponentPlayerModel;
        }

        public void Close()
        {
            _matchLobby.OnOpponentConnected -= UpdateOpponentPlayerModel;
            _uiController.CloseScreen();
        }

        private void UpdateEnergyBar(int amount)
        {
            _energyValueHolder.text = amount.ToString();
        }

        #endregion Service methods

        #region Buttons events

        public void OnShowAllTeamsButtonClicked()
        {
            _uiController.ShowScreen(ScreenType.TeamSelection);
        }

        public void OnStartButtonClicked()
        {
            ApplicationController.Instance.GameManager.StartMatch();
        }

        public void OnSendTeamButtonClicked()
        {
            SendThisPlayerInfoToOpponent();
        }

        private void SendThisPlayerInfoToOpponent()
        {
            string playerName = ApplicationController.Instance.DataBaseHolder.PlayerInformation.Name;
            int playerRanking = ApplicationController.Instance.DataBaseHolder.PlayerInformation.Ranking;
            int playerCountryId = ApplicationController.Instance.DataBaseHolder.PlayerInformation.CountryId;

            // Keys 0..3 form the payload layout the receiver reads: team id, name, ranking,
            // country id.
            Dictionary<byte, object> eventContent = new Dictionary<byte, object>
            {
                {0, _currentTeamNumber},
                {1, playerName},
                {2, playerRanking},
                {3, playerCountryId}
            };

            PvPNetworkClient.SendEvent(PvPNetworkEventCode.Event_PlayerConnected, eventContent);
        }

        #endregion Buttons events

        #region Team selection

        public void OnLeftTeamSelectionButtonClicked()
        {
            DecrementCurrentTeamNumber();

            UpdateTeamInStartScreenView();
            UpdateMyPlayerModel();
            SaveCurrentTeamNumberInfo();

            // Every team switch resends the player info, so the opponent receives the new team id.
            OnSendTeamButtonClicked();
        }

        public void OnRightTeamSelectionButtonClicked()
        {
            IncrementCurrentTeamNumber();

            UpdateTeamInStartScreenView();
            UpdateMyPlayerModel();
            SaveCurrentTeamNumberInfo();

            OnSendTeamButtonClicked();
        }

        private void IncrementCurrentTeamNumber()
        {
            _currentTeamNumber++;

            // Upper bound is min id + count - 1: with ids 5, 6, 7 the bound is 5 + 3 - 1 = 7, so
            // stepping from 7 to 8 wraps back to 5.
            if (_currentTeamNumber > TeamsNumber + _uiController.GetData.TeamsList.Min(v => v.TeamId) - 1)
            {
                _currentTeamNumber = _uiController.GetData.TeamsList.Min(v => v.TeamId);
            }
        }

        private void DecrementCurrentTeamNumber()
        {
            _currentTeamNumber--;

            // Below the smallest id it wraps to the top of the range: with ids 5, 6, 7, stepping
            // from 5 to 4 sets 7.
            if (_currentTeamNumber < _uiController.GetData.TeamsList.Min(v => v.TeamId))
            {
                _currentTeamNumber = TeamsNumber + _uiController.GetData.TeamsList.Min(v => v.TeamId) - 1;
            }
        }

        private void UpdateTeamInStartScreenView()
        {
            // With IsAutoWork the name comes straight from the team list and the icon is left as
            // it is; otherwise name and icon come from the content provider, and the name is
            // upper-cased.
            if (_uiController.IsAutoWork)
            {
                _teamInStartScreen.TeamNameHolder.text = _uiController.GetData.TeamsList
                    .Find(v => v.TeamId == _currentTeamNumber).Name;
            }
            else
            {
                _teamInStartScreen.TeamNameHolder.text = _uiController.GetContentProvider.GetTeamName(_currentTeamNumber).ToUpper();
                _teamInStartScreen.TeamIconHolder.sprite = _uiController.GetContentProvider.GetTeamIcon(_currentTeamNumber);
            }

            // Shows a 1-based position in the range: id 6 with smallest id 5 displays 6 - 5 + 1 =
            // 2, out of TeamsNumber.
            _teamInStartScreen.CurrentTeamNumberHolder.text = (_currentTeamNumber - _uiController.GetData.TeamsList.Min(v => v.TeamId) + 1).ToString();
            _teamInStartScreen.TotalTeamsNumberHolder.text = TeamsNumber.ToString();
        }

        private void SaveCurrentTeamNumberInfo()
        {
            PlayerPrefs.SetInt(CurrentTeamNumberSaveKey, _currentTeamNumber);
        }

        private void LoadCurrentTeamNumberInfo()
        {
            if (!PlayerPrefs.HasKey(CurrentTeamNumberSaveKey))
            {
                _currentTeamNumber = _uiController.GetData.TeamsList.Min(v => v.TeamId);
                return;
            }

            // The stored id is used as saved and is not checked against the current team list.
            _currentTeamNumber = PlayerPrefs.GetInt(CurrentTeamNumberSaveKey);
        }

        #endregion Team selection

        #region Player models

        private void InitializePlayerModelAnimation()
        {
            _pawnAnimatorControllerManager.Initialize();
            _pawnAnimatorControllerManager.SetAction(PawnStatus.Idle, PawnFinalStatus.Default);
        }

        private void UpdateMyPlayerModel()
        {
            _myPlayerModelMeshRenderer.materials[0].mainTexture = _uiController.GetContentProvider.GetPlayerModelTexture(_currentTeamNumber);
        }

        private void UpdateOpponentPlayerModel()
        {
            // Only the first connection has to enable the model; later events just swap its
            // texture.
            if (!_opponentPlayerModelMeshRendererIcon.gameObject.activeSelf)
            {
                _opponentPlayerModelMeshRendererIcon.gameObject.SetActive(true);
            }

            // The texture is chosen by the team id the lobby reports for the opponent.
            _opponentPlayerModelMeshRendererIcon.materials[0].mainTexture = _uiController.GetContentProvider.GetPlayerModelTexture(_matchLobby.OpponentTeam.TeamId);
        }

        #endregion Player models
    }
}
