using System;
using System.Collections.Generic;

/// <summary>
/// One knockout round; its matches are made when the round is reached.
/// </summary>
[Serializable]
public class PlayOffStage
{
    public List<Match<Team>> Matches { get; set; } = new List<Match<Team>>();
}
