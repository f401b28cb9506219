/*
 * Waits for matchmaking results and builds the PvP match. Initialize keeps the object across scene
 * loads and subscribes to the player-connected and player-not-found events; Join records the local
 * team and match type. When an opponent connects, its info and team are stored,
 * OnOpponentConnected fires, the local player's info is read from the database holder, and a
 * PvPMatch is created. After that, only the Photon master client loads the game unless bot play is
 * forced. If no player is found, a generated opponent goes through the same connect path.
 */
using System;
using System.Collections;

using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.Core.PvP.Player;
using Assets.Content.Scripts.System;

using UnityEngine;

namespace Assets.Content.Scripts.Core.PvP.Core {
    public class PvPMatchLobby : MonoBehaviour {
        public event Action OnOpponentConnected;

        [SerializeField]
        private PvPPlayerInfoGenerator _pvpPlayerInfoGenerator;
        [SerializeField]
        public float _afterPlayerConnectedDelay = 2f;
        [SerializeField]
        private int _opponentRatingRange = 50;

        private bool _alwaysPlayWithBot;

        public PvPPlayerInfo OpponentPlayerInfo { get; private set; }
        public PvPPlayerInfo MyPlayerInfo { get; private set; }
        public Team MyTeam { get; private set; }
        public Team OpponentTeam { get; private set; }
        public PvPMatch Match { get; private set; }
        public PvPMatchCode CurrentPvPMatchType { get; private set; }
        public bool PlayingWithFakeOpponent { get; private set; }

        public void Initialize() {
            // Because the lobby survives scene loads with its subscriptions, Deactivate must be
            // called to remove them.
            DontDestroyOnLoad(gameObject);
            SignEvents();
            // The bot flag is read once here, so later changes to the client's setting are not
            // seen.
            _alwaysPlayWithBot = Singleton<ApplicationController>.Instance.PvPNetworkClient.AlwaysPlayWithBot;

        }

        public void Join(PvPMatchCode matchType) {
            MyTeam = Singleton<ApplicationController>.Instance.PvPTeamsManager.MyTeam;
            CurrentPvPMatchType = matchType;
            // Clears the fake-opponent flag left by an earlier search.
            PlayingWithFakeOpponent = false;
        }

        public void Deactivate() {
            UnsignEvents();
        }

        private void SignEvents() {
            Singleton<PvPEventsHolder>.Instance.OnPlayerConnected += OnPlayerConnected;
            Singleton<PvPEventsHolder>.Instance.OnPlayerNotFound += OnPlayerNotFound;
        }

        private void UnsignEvents() {
            Singleton<PvPEventsHolder>.Instance.OnPlayerConnected -= OnPlayerConnected;
            Singleton<PvPEventsHolder>.Instance.OnPlayerNotFound -= OnPlayerNotFound;
        }

        private void OnPlayerConnected(PvPPlayerInfo playerInfo) {
            SetUpMatch(playerInfo);

            // IsGame is set on every client, including non-master ones that return before loading.
            ApplicationController.IsGame = true;

            // With bot play forced, every client goes on to load; otherwise only the master client
            // does.
            if (!_alwaysPlayWithBot) {
                if (!PhotonNetwork.isMasterClient) { return; }
            }
            LoadMatch();
        }

        private void OnPlayerNotFound() {
            PlayingWithFakeOpponent = true;

            // The generator receives _opponentRatingRange, 50 by default; PlayingWithFakeOpponent
            // is set beforehand so the connect path sees it.
            OpponentPlayerInfo = _pvpPlayerInfoGenerator.CreatePvPPlayerInfo(_opponentRatingRange);
            OnPlayerConnected(OpponentPlayerInfo);
        }

        private void SetUpMatch(PvPPlayerInfo opponentPlayerInfo) {
            // Order matters: SetOpponent fires OnOpponentConnected before MyPlayerInfo and Match
            // are refreshed, so handlers see the new opponent while those two still hold earlier
            // values or null.
            SetOpponent(opponentPlayerInfo);
            SetMyPlayerInfo();
            CreateMatch();
        }

        private void SetMyPlayerInfo() {
            MyPlayerInfo = new PvPPlayerInfo(Singleton<ApplicationController>.Instance.DataBaseHolder.PlayerInformation.Name,
                Singleton<ApplicationController>.Instance.PvPTeamsManager.MyTeamId,
                 Singleton<ApplicationController>.Instance.DataBaseHolder.PlayerInformation.CountryId,
                  Singleton<ApplicationController>.Instance.DataBaseHolder.PlayerInformation.Ranking);
        }

        private void SetOpponent(PvPPlayerInfo playerInfo) {
            OpponentPlayerInfo = playerInfo;
            OpponentTeam = Singleton<ApplicationController>.Instance.PvPTeamsManager.GetTeam(playerInfo.TeamId);
            OnOpponentConnected?.Invoke();
        }

        private void CreateMatch() {
            Match = new PvPMatch(MyPlayerInfo, OpponentPlayerInfo);
        }

        private void LoadMatch() {
            StartCoroutine(LoadMatchCoroutine());
        }

        private IEnumerator LoadMatchCoroutine() {
            // A realtime wait, so the delay (2 seconds by default) ignores Time.timeScale.
            yield return new WaitForSecondsRealtime(_afterPlayerConnectedDelay);

            // Bot play hides the player info panel and calls LoadGame instead of LoadPvPGame.
            if (_alwaysPlayWithBot) {
                Singleton<ApplicationController>.Instance.UiController.PlayerInfoPanel.Deactivate();
                Singleton<ApplicationController>.Instance.UiController.PlayerInfoPanel.Hide();

                LevelLoader.Instance.LoadGame();
                yield break;
            }

            LevelLoader.Instance.LoadPvPGame();
        }
    }
}
