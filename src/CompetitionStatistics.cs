using System;

/// <summary>
/// The user's shooting over one competition.
/// </summary>
[Serializable]
public class CompetitionStatistics
{
    public int Goals { get; set; }
    public int Missed { get; set; }
    public int Shots { get; set; }
    public int Matches { get; set; }
}
