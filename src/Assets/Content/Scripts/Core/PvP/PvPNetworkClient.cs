using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.System;
using UnityEngine;

namespace Assets.Content.Scripts.Core.PvP
{
    /// <summary>
    /// The game's side of Photon: connection status, matchmaking for the lobby (a room per match
    /// type, or a bot when nobody comes in time) and the match events to and from the opponent.
    /// The events are raised on the main thread; PvPNetworkOperationsHandler turns them into
    /// PvPEventsHolder's (it subscribes in its own Start).
    /// </summary>
    [RequireComponent(typeof(PvPNetworkOperationsHandler))]
    public class PvPNetworkClient : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Raised on the main thread with the payload the opponent sent (null for
        /// OnPlayerDisconnected, which is raised when the opponent leaves the room).
        /// </summary>
        public static event Action<Dictionary<byte, object>> OnPlayerConnected, OnPlayerDisconnected, OnWallStateSet,
            OnBallPositionSet, OnTurnPrepared, OnTurnCompleted, OnShotStarted, OnShotFinished, OnMatchEnded,
            OnGoalkeeperMoveStarted, OnGoalkeeperMoveEnded, OnGoalkeeperPlaced;

        private const byte PlayersPerRoom = 2;

        [SerializeField] private bool _alwaysPlayWithBot;
        [SerializeField] private float _opponentWaitSeconds = 10f;
        [SerializeField] private float _randomDisconnectMaxSeconds = 120f;

        private static bool _opponentFound;
        private static bool _opponentInRoom;
        private static bool _playerInfoSent;
        private bool _wasConnected;
        private Coroutine _waitForOpponentCoroutine;

        public bool AlwaysPlayWithBot => _alwaysPlayWithBot;

        /// <summary>
        /// As of the last connection attempt, or false since the connection was lost.
        /// </summary>
        public bool HasInternetConnection => PhotonNetwork.connected;

        #endregion

        #region Public methods

        public void Initialize()
        {
            DontDestroyOnLoad(gameObject);
            PhotonNetwork.automaticallySyncScene = true;
            PhotonNetwork.OnEventCall += OnEvent;
            RequestCurrentInternetConnectionStatus();
        }

        /// <summary>
        /// Connects again if needed; HasInternetConnection holds the answer on return.
        /// </summary>
        public void RequestCurrentInternetConnectionStatus()
        {
            PhotonNetwork.ConnectUsingSettings(ApplicationController.Instance.BuildVersion.ToString());
        }

        /// <summary>
        /// Development aid: with ApplicationController's Dev flag set, drops the connection at
        /// random times while in a room, so the connection-lost path can be tried.
        /// </summary>
        public void InitializeRandomDisconnector()
        {
            if (ApplicationController.Instance.Dev)
            {
                StartCoroutine(RandomDisconnectCoroutine());
            }
        }

        /// <summary>
        /// Joins or creates a room of this match type (unless AlwaysPlayWithBot). The opponent's
        /// info raises OnPlayerConnected; with none in the wait time, PvPEventsHolder's
        /// OnPlayerNotFound is raised and the room is left.
        /// </summary>
        public void JoinLobby(PvPMatchCode matchType)
        {
            ApplicationController.Instance.PvPMatchLobby.Join(matchType);
            LeaveRoom();
            _opponentFound = false;
            if (!_alwaysPlayWithBot)
            {
                PhotonNetwork.JoinRandomOrCreateRoom(matchType.ToString(), PlayersPerRoom);
            }

            if (_waitForOpponentCoroutine != null)
            {
                StopCoroutine(_waitForOpponentCoroutine);
            }
            _waitForOpponentCoroutine = StartCoroutine(WaitForOpponentCoroutine());
        }

        /// <summary>
        /// Sends to the opponent in the room; offline or with a bot nothing is sent. The room is
        /// left once the match has ended, so the opponent leaving later is no disconnection.
        /// </summary>
        public static void SendEvent(PvPNetworkEventCode code, Dictionary<byte, object> content)
        {
            PhotonNetwork.RaiseEvent((byte)code, content, true);
            if (code == PvPNetworkEventCode.Event_MatchEnded)
            {
                LeaveRoom();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Once both players are in the room each sends its own info (team id, name, ranking,
        /// country id); the opponent leaving after that raises OnPlayerDisconnected.
        /// </summary>
        private void Update()
        {
            if (_wasConnected && !PhotonNetwork.connected)
            {
                _opponentInRoom = false;
                PvPEventsHolder.Instance.InvokeOnConnectionLost();
            }
            _wasConnected = PhotonNetwork.connected;

            int playersCount = PhotonNetwork.inRoom ? PhotonNetwork.room.PlayerCount : 0;
            if (playersCount == PlayersPerRoom && !_playerInfoSent)
            {
                _playerInfoSent = _opponentInRoom = true;
                SendEvent(PvPNetworkEventCode.Event_PlayerConnected, CreateMyPlayerInfo());
            }
            else if (playersCount < PlayersPerRoom && _opponentInRoom)
            {
                _opponentInRoom = false;
                OnPlayerDisconnected?.Invoke(null);
            }
        }

        private static Dictionary<byte, object> CreateMyPlayerInfo()
        {
            var playerInformation = ApplicationController.Instance.DataBaseHolder.PlayerInformation;
            return new Dictionary<byte, object>
            {
                {0, ApplicationController.Instance.PvPTeamsManager.MyTeamId},
                {1, playerInformation.Name},
                {2, playerInformation.Ranking},
                {3, playerInformation.CountryId}
            };
        }

        private static void OnEvent(byte code, object content)
        {
            var eventCode = (PvPNetworkEventCode)code;
            if (eventCode == PvPNetworkEventCode.Event_PlayerConnected)
            {
                _opponentFound = _opponentInRoom = true;
            }

            Action<Dictionary<byte, object>> handler = eventCode switch
            {
                PvPNetworkEventCode.Event_PlayerConnected => OnPlayerConnected,
                PvPNetworkEventCode.Event_WallStateSet => OnWallStateSet,
                PvPNetworkEventCode.Event_BallPositionSet => OnBallPositionSet,
                PvPNetworkEventCode.Event_TurnPrepared => OnTurnPrepared,
                PvPNetworkEventCode.Event_TurnCompleted => OnTurnCompleted,
                PvPNetworkEventCode.Event_ShotStarted => OnShotStarted,
                PvPNetworkEventCode.Event_ShotFinished => OnShotFinished,
                PvPNetworkEventCode.Event_MatchEnded => OnMatchEnded,
                PvPNetworkEventCode.Event_GoalkeeperMoveStarted => OnGoalkeeperMoveStarted,
                PvPNetworkEventCode.Event_GoalkeeperMoveEnded => OnGoalkeeperMoveEnded,
                PvPNetworkEventCode.Event_GoalkeeperPlaced => OnGoalkeeperPlaced,
                _ => null
            };
            handler?.Invoke(content as Dictionary<byte, object>);

            if (eventCode == PvPNetworkEventCode.Event_MatchEnded)
            {
                LeaveRoom();
            }
        }

        private static void LeaveRoom()
        {
            PhotonNetwork.LeaveRoom();
            _opponentInRoom = _playerInfoSent = false;
        }

        private IEnumerator WaitForOpponentCoroutine()
        {
            yield return new WaitForSecondsRealtime(_opponentWaitSeconds);

            if (_opponentFound)
            {
                yield break;
            }
            LeaveRoom();
            PvPEventsHolder.Instance.InvokeOnPlayerNotFound();
        }

        private IEnumerator RandomDisconnectCoroutine()
        {
            while (true)
            {
                yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(0f, _randomDisconnectMaxSeconds));

                if (PhotonNetwork.inRoom)
                {
                    PhotonNetwork.Disconnect();
                }
            }
        }

        #endregion
    }
}
