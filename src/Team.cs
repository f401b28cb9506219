/*
 * Holds a team's identity, fixed by the constructor, and its group record, which other code
 * updates through public setters.
 */
using System;

/// <summary>
/// A team and its standing in the current competition's group.
/// </summary>
[Serializable]
public class Team
{
    public int TeamId { get; private set; }
    public string Name { get; private set; }
    public string ShortName { get; private set; }
    public int Difficulty { get; private set; }

    /// <summary>
    /// The record counters start at zero for a new team.
    /// </summary>
    public int Matches { get; set; }
    public int Won { get; set; }
    public int Draw { get; set; }
    public int Lose { get; set; }
    public int Points { get; set; }

    public Team(int teamId, string name, string shortName, int difficulty)
    {
        TeamId = teamId;
        Name = name;
        ShortName = shortName;
        Difficulty = difficulty;
    }
}
