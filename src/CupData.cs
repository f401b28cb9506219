using System;

/// <summary>
/// Everything a cup in progress saves to "/Cup_save.binary". The teams are shared objects, so the
/// groups, the matches and UserTeam stay the same instances after loading.
/// </summary>
[Serializable]
public class CupData
{
    public CupFeatures Features;
    public Team UserTeam;
    public CupGroup[] Groups;
    public Match<Team> CurrentUserMatch;
    public int CurrentGroupMatchNumber;
    public bool GroupStageIsCompleted;
    public bool InPlayOff;
    public PlayOffStage[] PlayOffStages;
    public int CurrentPlayOffStage;
    public CompetitionStatistics Statistics = new CompetitionStatistics();
}
