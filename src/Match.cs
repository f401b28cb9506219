/*
 * Holds one fixture between two sides of any type; the scores stay 0 and Result stays None (the
 * enum's 0) until SimulateMatch sets all three.
 */
using System;

[Serializable]
public class Match<T>
{
    public T HomeTeam { get; protected set; }
    public T GuestTeam { get; protected set; }
    public int HomeScore { get; private set; }
    public int GuestScore { get; private set; }
    public MatchResult Result { get; private set; }

    /// <summary>
    /// Only subclasses can call this, leaving both teams at their defaults until set through the
    /// protected setters.
    /// </summary>
    protected Match()
    {
    }

    public Match(T homeTeam, T guestTeam)
    {
        HomeTeam = homeTeam;
        GuestTeam = guestTeam;
    }

    /// <summary>
    /// Sets the outcome as given; the result is the home team's.
    /// </summary>
    public void SimulateMatch(MatchResult result, int homeScore, int guestScore)
    {
        Result = result;
        HomeScore = homeScore;
        GuestScore = guestScore;
    }
}
