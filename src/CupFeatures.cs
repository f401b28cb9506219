using System;

/// <summary>
/// The fixed shape of one tournament's cup and the best result the player has reached in it.
/// </summary>
[Serializable]
public class CupFeatures
{
    public CupFeatures(Tournament tournament, int[] teamIds, int teamsInGroupCount, int playOffStagesCount,
        TournamentType tournamentType, int reward, TournamentResult result)
    {
        Tournament = tournament;
        TeamIds = teamIds;
        TeamsInGroupCount = teamsInGroupCount;
        PlayOffStagesCount = playOffStagesCount;
        TournamentType = tournamentType;
        Reward = reward;
        Result = result;
    }

    public Tournament Tournament { get; private set; }
    public int[] TeamIds { get; private set; }
    public int TeamsInGroupCount { get; private set; }
    public int PlayOffStagesCount { get; private set; }
    public TournamentType TournamentType { get; private set; }
    public int Reward { get; private set; }
    public TournamentResult Result { get; set; }
}
