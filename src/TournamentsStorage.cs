using System.Linq;
using Assets.Content.Scripts.System;
using UnityEngine;

/// <summary>
/// Builds every tournament's cup features from the teams manager's id lists and keeps the best
/// result per tournament in PlayerPrefs.
/// </summary>
public class TournamentsStorage
{
    private const string ResultSaveKey = "TOURNAMENT_RESULT_";
    private const int TeamsInGroupCount = 4;
    private static readonly int[] Rewards = { 300, 200, 100 };

    private static TournamentsStorage _instance;
    private CupFeatures[] _cupFeatures;

    public static TournamentsStorage Instance
    {
        get { return _instance ?? (_instance = new TournamentsStorage()); }
    }

    /// <summary>
    /// The lists are in the order of the Tournament values.
    /// </summary>
    public void InitializeCupFeatures()
    {
        var teamsManager = ApplicationController.Instance.PvPTeamsManager;
        var teamIds = new[]
        {
            teamsManager.ChampionsLeagueTeamIds, teamsManager.EuropaLeagueTeamIds, teamsManager.CopaLibertadoresTeamIds
        };

        _cupFeatures = teamIds.Select((ids, i) => CreateCupFeatures((Tournament)i, ids)).ToArray();
    }

    public static CupFeatures GetCupFeatures(Tournament tournament)
    {
        if (Instance._cupFeatures == null)
        {
            Instance.InitializeCupFeatures();
        }

        return Instance._cupFeatures[(int)tournament];
    }

    public static void SaveCupResult(CupFeatures features)
    {
        PlayerPrefs.SetInt(ResultSaveKey + (int)features.Tournament, (int)features.Result);
    }

    /// <summary>
    /// One knockout round per halving of the play-off teams: 16 teams give 4 rounds, 8 give 3.
    /// </summary>
    private static CupFeatures CreateCupFeatures(Tournament tournament, int[] teamIds)
    {
        int stagesCount = 0;
        for (int teams = teamIds.Length / TeamsInGroupCount * Cup.AdvancingTeamsCount; teams > 1; teams /= 2)
        {
            stagesCount++;
        }

        var tournamentType = stagesCount > 3 ? TournamentType.RoundOf16 : TournamentType.Ucl32Teams;
        var result = (TournamentResult)PlayerPrefs.GetInt(ResultSaveKey + (int)tournament, 0);

        return new CupFeatures(tournament, teamIds, TeamsInGroupCount, stagesCount, tournamentType,
            Rewards[(int)tournament], result);
    }
}
