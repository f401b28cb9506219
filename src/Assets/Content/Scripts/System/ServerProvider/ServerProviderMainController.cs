using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Content.Scripts.System.ServerProvider.ServerRequest;
using Assets.Content.Scripts.System.ServerProvider.SQLite;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Assets.Content.Scripts.System.ServerProvider
{
    /// <summary>
    /// Client of the game server. Initialize downloads the game data into DataBaseHolder step by
    /// step and raises the completion event once per run; the game-logic requests send the
    /// player's data and put the server's answer back into DataBaseHolder.
    /// </summary>
    public class ServerProviderMainController : MonoBehaviour, IServerProviderGameLogick, IServerProviderSystemLogick
    {
        private const string PlayerIdSaveKey = "PLAYER_ID";

        private ServerConnection _connection;
        private int _playerId;

        /// <summary>
        /// Set once the boot download has completed. Later downloads refresh the data under the
        /// quick-loading overlay and raise no completion.
        /// </summary>
        private bool _initialized;
        private bool _loading;
        private bool _loadFailed;
        private bool _newerVersion;

        /// <summary>
        /// Requests still waiting for an answer; the quick-loading overlay stays up while any is.
        /// </summary>
        private int _pendingRequests;

        private static DataBaseHolder Data => ApplicationController.Instance.DataBaseHolder;
        private object PlayerRequest => new { playerId = _playerId };

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        #region System logic

        public void Initialize()
        {
            if (_loading)
            {
                return;
            }
            _loading = true;

            if (_initialized)
            {
                BeginRound(ServerDataUpdateStatus.Loading);
            }

            _connection = new ServerConnection();
            _playerId = PlayerPrefs.GetInt(PlayerIdSaveKey, 0);
            StartCoroutine(LoadGameData());
        }

        /// <summary>
        /// One request per LoadingScreen step. After a failed step the rest are skipped.
        /// </summary>
        private IEnumerator LoadGameData()
        {
            _loadFailed = false;

            yield return LoadStep(DownloadIndicator.Player, 1, "version", null, CheckVersions);
            yield return LoadStep(DownloadIndicator.Player, 2, "player", PlayerRequest, SetPlayer);
            yield return LoadStep(DownloadIndicator.Teams, 1, "teams", null,
                answer => Data.TeamsList = answer.ToObject<List<TeamsRankings>>());
            yield return LoadStep(DownloadIndicator.Countries, 1, "countries", null,
                answer => Data.CountrysList = answer.ToObject<List<CountrysList>>());
            yield return LoadStep(DownloadIndicator.Countries, 2, "languages",
                new { language = ApplicationController.Instance.Language }, SetLanguages);
            yield return LoadStep(DownloadIndicator.Rankings, 1, "rankings", PlayerRequest, SetPlayerRankings);
            yield return LoadStep(DownloadIndicator.Rankings, 2, "statistics", PlayerRequest, SetPlayerStatistics);
            yield return LoadStep(DownloadIndicator.Seasons, 1, "seasons", PlayerRequest, SetSeasons);
            yield return LoadStep(DownloadIndicator.Seasons, 2, "finalists", null, SetFinalists);

            _loading = false;
            if (_initialized)
            {
                EndRound();
            }
            else if (!_loadFailed)
            {
                _initialized = true;
                EventsHolder.Instance.ServerProviderInitializeComplite();
            }

            if (_newerVersion && !_loadFailed)
            {
                EventsHolder.Instance.ShowDownloadPanel();
            }
        }

        private IEnumerator LoadStep(DownloadIndicator indicator, int index, string route, object body, Action<JToken> apply)
        {
            if (_loadFailed)
            {
                yield break;
            }

            yield return _connection.Post(route, body, apply, OnLoadFailed);

            if (!_loadFailed)
            {
                EventsHolder.Instance.ServerDownloadStatus(new DownloadStatus(indicator, index));
            }
        }

        /// <summary>
        /// A failed boot leaves DataBaseHolder empty; a failed refresh keeps what was there.
        /// </summary>
        private void OnLoadFailed(long responseCode)
        {
            _loadFailed = true;
            if (!_initialized)
            {
                Data.Initialize();
            }

            if (responseCode == 0)
            {
                EventsHolder.Instance.SetOffline();
            }
            else
            {
                EventsHolder.Instance.ServerError((int)responseCode);
            }
        }

        /// <summary>
        /// Below the critical version the game stops at the critical-update panel. Below the
        /// current one the load goes on and ends with the download panel (a newer version to
        /// download) over the screen the load hands over to.
        /// </summary>
        private void CheckVersions(JToken answer)
        {
            var buildVersion = ApplicationController.Instance.BuildVersion;
            if (buildVersion < (int)answer["critical"])
            {
                _loadFailed = true;
                EventsHolder.Instance.ShowCriticalPanel();
                return;
            }
            _newerVersion = buildVersion < (int)answer["current"];
        }

        /// <summary>
        /// A first launch has no id yet: the server gives a new one, which is kept for later runs.
        /// </summary>
        private void SetPlayer(JToken answer)
        {
            Data.PlayerInformation = answer["player"].ToObject<PlayerInformation>();
            if (_playerId != 0)
            {
                return;
            }

            _playerId = (int)answer["id"];
            PlayerPrefs.SetInt(PlayerIdSaveKey, _playerId);
            PlayerPrefs.Save();
            EventsHolder.Instance.AddNewIdResponse(ServerProviderResponseStatus.Success);
        }

        private void SetLanguages(JToken answer)
        {
            Data.Languages = answer.ToObject<Dictionary<string, string>>();
            EventsHolder.Instance.LocalizationIsLoad();
        }

        private void SetSeasons(JToken answer)
        {
            Data.AllSeasonsInfo = answer["seasons"].ToObject<List<AllSeasonsInfo>>();
            Data.SeasonEndTime = TimeSpan.FromSeconds((double)answer["secondsLeft"]);
            Data.SeasonEnd = (bool)answer["seasonEnded"];
        }

        private void SetFinalists(JToken answer)
        {
            Data.SeasonTeamsFinalists = answer["teams"].ToObject<Dictionary<int, List<SeasonTeamsFinalistsData>>>();
            Data.SeasonPlayersFinalists = answer["players"].ToObject<Dictionary<int, SeasonPlayersFinalistsData[]>>();
        }

        #endregion

        #region Game logic

        public void ChangeCountry(int countryId)
        {
            Send("setCountry", new { playerId = _playerId, countryId }, SetPlayerRankings,
                EventsHolder.Instance.ChangeCountryResponse);
        }

        public void SetRankings(List<TeamRanking> rankings)
        {
            Send("addRankings", new { playerId = _playerId, rankings }, answer =>
            {
                SetPlayerRankings(answer);
                foreach (var team in answer["teams"].ToObject<List<TeamRanking>>())
                {
                    var row = Data.TeamsList.Find(t => t.TeamId == team.teamId);
                    if (row != null)
                    {
                        row.Ranking = team.ranking;
                    }
                }
            }, EventsHolder.Instance.SetRankingsResponse);
        }

        public void SetPlayerStatistic(PlayerStatistic playerStatistic)
        {
            Send("addStatistic", new { playerId = _playerId, statistic = playerStatistic }, SetPlayerStatistics,
                EventsHolder.Instance.SetPlayerStatisticResponse);
        }

        private void Send(string route, object body, Action<JToken> apply, Action<ServerProviderResponseStatus> respond)
        {
            StartCoroutine(SendRound(route, body, apply, respond));
        }

        /// <summary>
        /// The last answer closes the overlay before its response is raised, so a screen that closes
        /// itself on the response is then the one on top.
        /// </summary>
        private IEnumerator SendRound(string route, object body, Action<JToken> apply, Action<ServerProviderResponseStatus> respond)
        {
            var status = ServerProviderResponseStatus.Error;
            BeginRound(ServerDataUpdateStatus.Sending);

            yield return _connection.Post(route, body, answer =>
            {
                apply(answer);
                status = ServerProviderResponseStatus.Success;
            }, responseCode => { });

            EndRound();
            respond(status);
        }

        private void BeginRound(ServerDataUpdateStatus status)
        {
            if (_pendingRequests++ == 0)
            {
                EventsHolder.Instance.UpdateServerData(status);
            }
        }

        private void EndRound()
        {
            if (--_pendingRequests == 0)
            {
                EventsHolder.Instance.UpdateServerData(ServerDataUpdateStatus.End);
            }
        }

        /// <summary>
        /// The player's country and ranking with the country and world ratings around them.
        /// </summary>
        private void SetPlayerRankings(JToken answer)
        {
            Data.PlayerInformation.CountryId = (int)answer["player"]["countryId"];
            Data.PlayerInformation.Ranking = (int)answer["player"]["ranking"];
            Data.CountrysRankings = answer["country"].ToObject<List<CountryRankings>>();
            Data.WorldRankings = answer["world"].ToObject<List<WorldRankings>>();
        }

        /// <summary>
        /// The match history, newest first. An empty one becomes a single row with Id -1, which
        /// RatingScreen reads as "no matches".
        /// </summary>
        private void SetPlayerStatistics(JToken answer)
        {
            var history = answer.ToObject<List<PlayerStatistic>>();
            if (history.Count == 0)
            {
                history.Add(new PlayerStatistic(-1, 0, 0, 0, 0));
            }
            Data.PlayerStatistic = history;
        }

        #endregion
    }
}
