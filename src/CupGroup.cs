using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A group of the cup: its teams ordered by standing and its round-robin matches.
/// </summary>
[Serializable]
public class CupGroup
{
    public CupGroup(char groupChar, List<Team> teams)
    {
        GroupChar = groupChar;
        Teams = teams;

        int count = teams.Count;
        Matches = new Match<Team>[(count - 1) * MatchesPerRound];
        for (int round = 0; round < count - 1; round++)
        {
            for (int i = 0; i < MatchesPerRound; i++)
            {
                Matches[round * MatchesPerRound + i] =
                    new Match<Team>(teams[Slot(i, round, count)], teams[Slot(count - 1 - i, round, count)]);
            }
        }
    }

    public char GroupChar { get; private set; }
    public List<Team> Teams { get; private set; }

    /// <summary>
    /// Ordered by round; every team plays every other once.
    /// </summary>
    public Match<Team>[] Matches { get; private set; }

    private int MatchesPerRound { get { return Teams.Count / 2; } }

    public IEnumerable<Match<Team>> GetRoundMatches(int round)
    {
        return Matches.Skip(round * MatchesPerRound).Take(MatchesPerRound);
    }

    /// <summary>
    /// Stable sort, so teams level on points keep their order.
    /// </summary>
    public void SortByStanding()
    {
        Teams = Teams.OrderByDescending(t => t.Points).ToList();
    }

    /// <summary>
    /// Circle method: the first team stays, the others move one place each round.
    /// </summary>
    private static int Slot(int position, int round, int count)
    {
        return position == 0 ? 0 : (position - 1 + round) % (count - 1) + 1;
    }
}
