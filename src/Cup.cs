using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Content.Scripts.Core.PvP;
using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.Utilities;
using UnityEngine;

/// <summary>
/// The offline cup: groups (3 points a win, 1 a draw), the first two of each go to a knockout
/// play-off. The user's matches are played in the match scene against the lobby's bot; the other
/// matches are drawn from the teams' Difficulty. Progress is saved after every change, and the
/// screen events that follow a match are raised when the menu is back.
/// </summary>
public class Cup : ICompetition
{
    private const string CupMarkerSaveKey = "CUP_MARKER";
    /// <summary>
    /// The first two of every group reach the play-off.
    /// </summary>
    public const int AdvancingTeamsCount = 2;
    private const int ShotsPerMatch = 5;

    private static Cup _instance;

    private CupData _data = new CupData();
    private bool _awaitingMatchResult;
    private Action _afterMatchEvent;
    private int _goalsBeforeMatch;
    private int _missesBeforeMatch;

    public static event Action OnCupStarted;
    public static event Action OnGroupStageCompleted;
    public static event Action OnPlayOffStageStarted;
    public static event Action OnFinalMatchLeft;
    public static event Action OnUserLose;
    public static event Action OnUserWon;
    public static event Action OnUserTookSecondPlace;
    /// <summary>
    /// Raised after each user match with the text of the stage it was played in.
    /// </summary>
    public static event Action<string> OnMatchCompleted;

    /// <summary>
    /// A saved cup is loaded at once, so its state can be read before ContinueCup.
    /// </summary>
    private Cup()
    {
        if (CupMarker == 1 && DataManagingUtility<CupData>.DataExists(DataFileNames.CupDataFileName))
        {
            Load();
        }

        CompetitionActivator.OnMenuSceneLoaded += OnMenuSceneLoaded;
    }

    public static Cup Instance
    {
        get { return _instance ?? (_instance = new Cup()); }
    }

    /// <summary>
    /// 1 while a cup in progress is saved.
    /// </summary>
    public int CupMarker { get { return PlayerPrefs.GetInt(CupMarkerSaveKey, 0); } }
    public CupFeatures CupFeatures { get { return _data.Features; } }
    public CupFeatures Features { get { return _data.Features; } }
    public Team UserTeam { get { return _data.UserTeam; } }
    public CompetitionStatistics Statistics { get { return _data.Statistics; } }
    public Match<Team> CurrentUserMatch { get { return _data.CurrentUserMatch; } }
    public bool UserMatchInProgress { get; private set; }
    public bool GroupStageIsCompleted { get { return _data.GroupStageIsCompleted; } }
    public bool InPlayOff { get { return _data.InPlayOff; } }
    public int CurrentGroupMatchNumber { get { return _data.CurrentGroupMatchNumber; } }
    public int CurrentPlayOffStage { get { return _data.CurrentPlayOffStage; } }
    public PlayOffStage[] PlayOffStages { get { return _data.PlayOffStages; } }
    public CupGroup UserTeamGroup { get { return _data.Groups.First(g => g.Teams.Contains(UserTeam)); } }
    public Match<Team>[] UserGroupMatches { get { return UserTeamGroup.Matches; } }
    public bool NextMatchIsFinal { get { return InPlayOff && CurrentPlayOffStage == PlayOffStages.Length - 1; } }

    public string CurrentStageInfo
    {
        get
        {
            if (!InPlayOff)
            {
                return $"GROUP {char.ToUpper(UserTeamGroup.GroupChar)} MATCH {CurrentGroupMatchNumber + 1}";
            }

            return NextMatchIsFinal
                ? "FINAL"
                : $"PLAY OFF 1 / {1 << (PlayOffStages.Length - 1 - CurrentPlayOffStage)}";
        }
    }

    #region Start and save

    public void InitializeCompetition(CupFeatures features)
    {
        _data.Features = features;
    }

    public void SelectUserTeam(int teamId)
    {
        _data.UserTeam = CreateTeam(teamId);
    }

    /// <summary>
    /// Deals the tournament's teams (the user's team replacing a random one if it is not among
    /// them) into groups in random order.
    /// </summary>
    public void StartNewCup()
    {
        var teamIds = Features.TeamIds.ToArray();
        if (!teamIds.Contains(UserTeam.TeamId))
        {
            teamIds[UnityEngine.Random.Range(0, teamIds.Length)] = UserTeam.TeamId;
        }

        var teams = teamIds.OrderBy(id => UnityEngine.Random.value).Select(CreateTeam).ToList();
        int groupSize = Features.TeamsInGroupCount;

        _data.UserTeam = teams.First(t => t.TeamId == UserTeam.TeamId);
        _data.Groups = Enumerable.Range(0, teams.Count / groupSize)
            .Select(i => new CupGroup((char)('a' + i), teams.GetRange(i * groupSize, groupSize)))
            .ToArray();
        _data.PlayOffStages = Enumerable.Range(0, Features.PlayOffStagesCount).Select(i => new PlayOffStage()).ToArray();
        _data.CurrentUserMatch = UserTeamGroup.GetRoundMatches(0).First(IsUserMatch);

        PlayerStatisticsHandler.SetCurrentCupTournament(Features.Tournament);
        Save();
    }

    /// <summary>
    /// Loads the save; in the play-off it raises OnPlayOffStageStarted, which shows the bracket.
    /// </summary>
    public void ContinueCup()
    {
        Load();

        if (InPlayOff)
        {
            OnPlayOffStageStarted?.Invoke();
        }
    }

    public void DeleteCompetition()
    {
        _data = new CupData { Features = _data.Features, UserTeam = _data.UserTeam };
        PlayerPrefs.SetInt(CupMarkerSaveKey, 0);

        if (DataManagingUtility<CupData>.DataExists(DataFileNames.CupDataFileName))
        {
            DataManagingUtility<CupData>.ClearData(DataFileNames.CupDataFileName);
        }
    }

    /// <summary>
    /// Keeps the best result reached.
    /// </summary>
    public void SetCompetitionResult(TournamentResult result)
    {
        if (result > Features.Result)
        {
            Features.Result = result;
        }
    }

    public void SaveCompetitionFeatures()
    {
        TournamentsStorage.SaveCupResult(Features);
    }

    private void Save()
    {
        DataManagingUtility<CupData>.SaveDataWithBinarryFormatter(_data, DataFileNames.CupDataFileName);
        PlayerPrefs.SetInt(CupMarkerSaveKey, 1);
    }

    private void Load()
    {
        _data = DataManagingUtility<CupData>.LoadDataWithBinarryFormatter(DataFileNames.CupDataFileName);
    }

    #endregion

    #region User match

    /// <summary>
    /// Called on the cup's "play" (GameManager.StartMatch). The lobby's own bot path readies a
    /// fake opponent; its delayed scene load is cancelled, since GameManager loads the game.
    /// </summary>
    public void PlayUserMatch()
    {
        UserMatchInProgress = true;
        _awaitingMatchResult = true;
        _afterMatchEvent = () => OnCupStarted?.Invoke();

        var totals = PlayerStatisticsHandler.GetPlayerStatistics();
        _goalsBeforeMatch = totals.ScoredGoals;
        _missesBeforeMatch = totals.Misses;

        var lobby = ApplicationController.Instance.PvPMatchLobby;
        lobby.Join(PvPMatchCode.SimpleMatch);
        PvPEventsHolder.Instance.InvokeOnPlayerNotFound();
        lobby.StopAllCoroutines();
    }

    /// <summary>
    /// Takes the end of the match started by PlayUserMatch (other matches are ignored). Goals and
    /// misses are the player's statistics counted since then.
    /// </summary>
    public void SetUserMatchResult(int userScore, int opponentScore)
    {
        if (!_awaitingMatchResult)
        {
            return;
        }

        _awaitingMatchResult = false;
        string stage = CurrentStageInfo;

        var totals = PlayerStatisticsHandler.GetPlayerStatistics();
        int goals = totals.ScoredGoals - _goalsBeforeMatch;
        int misses = totals.Misses - _missesBeforeMatch;
        Statistics.Goals += goals;
        Statistics.Missed += misses;
        Statistics.Shots += goals + misses;
        Statistics.Matches++;

        bool userIsHome = CurrentUserMatch.HomeTeam == UserTeam;
        SetResult(CurrentUserMatch, userIsHome ? userScore : opponentScore, userIsHome ? opponentScore : userScore);

        if (InPlayOff)
        {
            CompletePlayOffMatch(userScore > opponentScore);
        }
        else
        {
            CompleteGroupMatch();
        }

        Save();
        OnMatchCompleted?.Invoke(stage);
    }

    /// <summary>
    /// Back in the menu after a cup match (or after leaving it): the cup screens or the cup's end.
    /// A match left unfinished is not counted, nor is a later match taken for it.
    /// </summary>
    private void OnMenuSceneLoaded()
    {
        UserMatchInProgress = false;
        _awaitingMatchResult = false;
        var afterMatchEvent = _afterMatchEvent;
        _afterMatchEvent = null;
        afterMatchEvent?.Invoke();
    }

    #endregion

    #region Group stage

    /// <summary>
    /// Plays the rest of the round in every group, updates the standings and moves to the next
    /// round, or ends the group stage.
    /// </summary>
    private void CompleteGroupMatch()
    {
        int round = CurrentGroupMatchNumber;
        foreach (var group in _data.Groups)
        {
            foreach (var match in group.GetRoundMatches(round))
            {
                if (match != CurrentUserMatch)
                {
                    Simulate(match, true);
                }

                AddToStanding(match.HomeTeam, match.HomeScore, match.GuestScore);
                AddToStanding(match.GuestTeam, match.GuestScore, match.HomeScore);
            }

            group.SortByStanding();
        }

        if (round < Features.TeamsInGroupCount - 2)
        {
            _data.CurrentGroupMatchNumber++;
            _data.CurrentUserMatch = UserTeamGroup.GetRoundMatches(round + 1).First(IsUserMatch);
            return;
        }

        _data.GroupStageIsCompleted = true;
        OnGroupStageCompleted?.Invoke();

        if (UserTeamGroup.Teams.IndexOf(UserTeam) >= AdvancingTeamsCount)
        {
            _afterMatchEvent = () => OnUserLose?.Invoke();
        }
    }

    private static void AddToStanding(Team team, int scored, int conceded)
    {
        team.Matches++;
        if (scored > conceded)
        {
            team.Won++;
            team.Points += 3;
        }
        else if (scored == conceded)
        {
            team.Draw++;
            team.Points++;
        }
        else
        {
            team.Lose++;
        }
    }

    #endregion

    #region Play-off

    /// <summary>
    /// Groups are paired in order: each winner meets the other group's runner-up.
    /// </summary>
    public void StartPlayOff()
    {
        var groups = _data.Groups;
        var matches = new List<Match<Team>>();
        for (int i = 0; i < groups.Length; i += 2)
        {
            matches.Add(new Match<Team>(groups[i].Teams[0], groups[i + 1].Teams[1]));
            matches.Add(new Match<Team>(groups[i + 1].Teams[0], groups[i].Teams[1]));
        }

        _data.InPlayOff = true;
        StartPlayOffStage(0, matches);
        Save();
        OnPlayOffStageStarted?.Invoke();
    }

    private void StartPlayOffStage(int stage, List<Match<Team>> matches)
    {
        PlayOffStages[stage].Matches = matches;
        _data.CurrentPlayOffStage = stage;
        _data.CurrentUserMatch = matches.First(IsUserMatch);

        if (NextMatchIsFinal)
        {
            OnFinalMatchLeft?.Invoke();
        }
    }

    /// <summary>
    /// Plays the rest of the round; the winners of matches 2i and 2i+1 meet in the next one.
    /// </summary>
    private void CompletePlayOffMatch(bool userWon)
    {
        var matches = PlayOffStages[CurrentPlayOffStage].Matches;
        matches.Where(m => m != CurrentUserMatch).ToList().ForEach(m => Simulate(m, false));

        if (NextMatchIsFinal)
        {
            if (!userWon)
            {
                PlayerStatisticsHandler.IncrementSecondPlaces();
            }

            _afterMatchEvent = userWon ? () => OnUserWon?.Invoke() : () => OnUserTookSecondPlace?.Invoke();
            return;
        }

        if (!userWon)
        {
            _afterMatchEvent = () => OnUserLose?.Invoke();
            return;
        }

        var winners = matches.Select(m => m.Result == MatchResult.Won ? m.HomeTeam : m.GuestTeam).ToList();
        StartPlayOffStage(CurrentPlayOffStage + 1, Enumerable.Range(0, winners.Count / 2)
            .Select(i => new Match<Team>(winners[2 * i], winners[2 * i + 1]))
            .ToList());
    }

    #endregion

    #region Helpers

    private bool IsUserMatch(Match<Team> match)
    {
        return match.HomeTeam == UserTeam || match.GuestTeam == UserTeam;
    }

    /// <summary>
    /// A fresh copy, so the cup's standings never touch the teams manager's shared teams.
    /// </summary>
    private static Team CreateTeam(int teamId)
    {
        var team = ApplicationController.Instance.PvPTeamsManager.GetTeam(teamId);
        return new Team(team.TeamId, team.Name, team.ShortName, team.Difficulty);
    }

    /// <summary>
    /// Each side takes ShotsPerMatch shots, scoring with a chance that grows with its Difficulty
    /// (1 to 10); without draws, single shots follow until the sides differ.
    /// </summary>
    private static void Simulate(Match<Team> match, bool allowDraw)
    {
        int home = 0;
        int guest = 0;
        for (int i = 0; i < ShotsPerMatch; i++)
        {
            home += Shoot(match.HomeTeam);
            guest += Shoot(match.GuestTeam);
        }

        while (!allowDraw && home == guest)
        {
            home += Shoot(match.HomeTeam);
            guest += Shoot(match.GuestTeam);
        }

        SetResult(match, home, guest);
    }

    private static int Shoot(Team team)
    {
        return UnityEngine.Random.value < 0.3f + team.Difficulty * 0.06f ? 1 : 0;
    }

    /// <summary>
    /// The result is the home team's, as Match keeps it.
    /// </summary>
    private static void SetResult(Match<Team> match, int homeScore, int guestScore)
    {
        var result = homeScore > guestScore ? MatchResult.Won : homeScore < guestScore ? MatchResult.Lose : MatchResult.Draw;
        match.SimulateMatch(result, homeScore, guestScore);
    }

    #endregion
}
