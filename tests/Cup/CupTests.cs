/*
 * Drives the offline cup through the menu with PlayerSession commands and checks Cup.Instance
 * against the text of the screens. The helpers run in a fixed order. Boot closes the login, and
 * PickCup opens cup selection and taps a tournament and then a team. Decide starts a match,
 * reports its score with Cup.SetUserMatchResult and goes back to the menu, while Knockout wins the
 * three group matches before playing the given play-off results. Table parses the group table out
 * of a screen dump, so whole tables can be compared as lists of tuples.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The offline cup as the menu drives it: the tournament's button and a team tapped in the list,
/// each match started from the cup's screen. Past the first match, the test ends each match through
/// the join the match scene uses (Cup.SetUserMatchResult, MatchController.OnMatchFinalized's handler).
/// </summary>
public class CupTests
{
    /// <summary>
    /// Tournament 2's group table has four rows and its play-off opens at PLAY OFF 1 / 4, while
    /// tournament 0's opens at 1 / 8. Element 5 is the team tapped by default.
    /// </summary>
    private const int CopaLibertadores = 2, TeamElement = 5;

    [Fact]
    public void ACupMatchPlayedInTheMatchSceneCountsInTheGroupTableAndTheMatchList()
    {
        var session = Boot();
        var table = Table(PickCup(session, CopaLibertadores));
        Assert.Equal(4, table.Count);
        // A fresh cup starts with every row at zero matches and zero points.
        Assert.All(table, row => Assert.Equal((0, 0), (row.Matches, row.Points)));
        var cup = Cup.Instance;
        var match = cup.CurrentUserMatch;
        Assert.Contains(table, row => row.Name == cup.UserTeam.Name.ToUpper());

        var screen = session.Execute("click startPlayOffButton");
        // Waits for the match HUD, with a cap of 600 s of unscaled time so that a stuck load fails
        // instead of hanging.
        while (!screen.Contains("UserGoalsCount"))
        {
            Assert.True(Time.unscaledTime < 600, "no match HUD");
            screen = session.Execute("wait 0.5");
        }
        Assert.Contains("UserTeamName: " + cup.UserTeam.Name, screen);
        // The AI team is whichever side of the current user match is not the user's team, home or
        // guest.
        Assert.Contains("AiTeamName: " + (match.HomeTeam == cup.UserTeam ? match.GuestTeam : match.HomeTeam).Name, screen);
        // "GMGMGMGM" gives the user three goals to none before the match ends early, so the result
        // is a win.
        Assert.Contains("Result: YOU WIN", MatchTests.Play(session, "GMGMGMGM").Screen);

        session.Execute("click BackToMenuButton");
        screen = session.Execute("wait 1");
        table = Table(screen);
        // After one win, the user's row reads one match, one win and three points, and every other
        // row has played once too, so the group's other match was also decided.
        Assert.Equal((1, 1, 3), table.Where(row => row.Name == cup.UserTeam.Name.ToUpper()).Select(row => (row.Matches, row.Won, row.Points)).Single());
        Assert.All(table, row => Assert.Equal(1, row.Matches));
        // The match list shows the score from the home side: 3:0 when the user played at home and
        // 0:3 as guest. resultHolder shows W only when home scored more.
        var (home, guest) = match.HomeTeam == cup.UserTeam ? (3, 0) : (0, 3);
        Assert.Contains($"homeScoreHolder: {home}\n  guestScoreHolder: {guest}\n  resultHolder: {(home > guest ? "W" : "L")}", screen);
        Assert.Contains("currentGroupMatchNumber: 2", screen);
        // The cup's statistics hold the user's three goals over one match.
        Assert.Equal((3, 1), (cup.Statistics.Goals, cup.Statistics.Matches));
    }

    [Fact]
    public void AWinGivesThreePointsADrawOneAndTheFirstTwoOfEachGroupGoThrough()
    {
        var session = Boot();
        PickCup(session, 0);
        var cup = Cup.Instance;
        var user = cup.UserTeam.Name.ToUpper();
        // Points add up over the rounds: a 3:1 win gives 3, a 2:2 draw brings it to 4, and a 4:0
        // win brings it to 7.
        Assert.Equal(3, Table(Decide(session, 3, 1)).Single(row => row.Name == user).Points);
        Assert.Equal(4, Table(Decide(session, 2, 2)).Single(row => row.Name == user).Points);
        Assert.Equal(7, Table(Decide(session, 4, 0)).Single(row => row.Name == user).Points);

        var group = cup.UserTeamGroup.Teams;
        // After three rounds, each team in the group has played three times and has three points
        // per win plus one per draw.
        Assert.All(group, t => Assert.Equal((3, 3 * t.Won + t.Draw), (t.Matches, t.Points)));
        // The group's Teams list is kept in descending order of points, and the screen lists its
        // rows in that same order.
        Assert.Equal(group.Select(t => t.Points).OrderByDescending(p => p), group.Select(t => t.Points));
        Assert.Equal(group.Select(t => t.Name.ToUpper()), Table(session.Screen()).Select(row => row.Name));

        var screen = session.Execute("click startPlayOffButton");
        Assert.Contains("== PlayOffScreen ==", screen);
        Assert.Contains("currentStageInfo: PLAY OFF 1 / 8", screen);
        Assert.Contains(cup.UserTeam.ShortName, screen);
        // The first stage's matches name 16 distinct teams.
        var playOffTeams = cup.PlayOffStages[0].Matches.SelectMany(m => new[] { m.HomeTeam, m.GuestTeam }).ToList();
        Assert.Equal(16, playOffTeams.Distinct().Count());
        // Each group team, in table order, is mapped to whether it reached the play-off, so only
        // the top two are in it.
        Assert.Equal(new[] { true, true, false, false }, group.Select(playOffTeams.Contains));
    }

    [Fact]
    public void TheKnockoutEndsInSecondPlaceVictoryWithTheRewardOrDefeat()
    {
        var session = Boot();
        PickCup(session, CopaLibertadores);
        // Knockout with no results returns the play-off screen itself, opened at the quarter-final
        // stage.
        Assert.Contains("currentStageInfo: PLAY OFF 1 / 4", Knockout(session));
        // Two more 1:0 wins take the user through the quarter and semi-final to the final.
        Assert.Contains("currentStageInfo: FINAL", Decide(session, 1, 0, 2));
        // Losing the final ends on the second-place screen, and the tournament's button then
        // carries a silver icon.
        Assert.Contains("== SecondPlaceScreen ==", Decide(session, 0, 1));
        Assert.Equal("silver", ResultIcon(session));

        // Once a cup is finished, its tournament button leads to team selection again, not to a
        // saved cup.
        Assert.Contains("== TeamSelection ==", session.Execute("click Tournament" + CopaLibertadores));
        session.Execute("click TeamSelectionElement(Clone) " + TeamElement);
        // Three play-off wins after three group wins make six matches and end on the victory
        // screen, with currency at 100 and a gold icon.
        var screen = Knockout(session, 1, 1, 1);
        Assert.Contains("== VictoryScreen ==", screen);
        Assert.Contains("matchesValue: 6", screen);
        Assert.Equal(100, PlayerStatisticsHandler.GetPlayerStatistics().CurrencyCount);
        Assert.Equal("gold", ResultIcon(session));

        PickCup(session, CopaLibertadores);
        // A loss in the first play-off round ends in defeat.
        Assert.Contains("== DefeatScreen ==", Knockout(session, 0));
        PickCup(session, CopaLibertadores);
        // Losing all three group matches also ends in defeat.
        Assert.Contains("== DefeatScreen ==", Decide(session, 0, 1, 3));
        Assert.False(GameManager.Instance.CupGameSavesExist);
        // Neither defeat changes the currency or the one tournament victory, and no cup save is
        // left behind.
        Assert.Equal((100, 1), (PlayerStatisticsHandler.GetPlayerStatistics().CurrencyCount, PlayerStatisticsHandler.GetPlayerStatistics().TournamentVictories));
        Assert.DoesNotContain("[error]", Game.Log);
    }

    [Fact]
    public void ACupContinuesAfterARestartUntilOptionsStartsANewGame()
    {
        var session = Boot();
        PickCup(session, 0);
        // One win is recorded before the match that is then left.
        Decide(session, 2, 1);
        // A match left from its pause menu is not counted, nor is a later match's end taken for it.
        session.Execute("click startPlayOffButton");
        session.Execute("press UIInputHandler.OnBackToMenuButtonClicked");
        var table = Table(session.Execute("wait 1"));
        Cup.Instance.SetUserMatchResult(5, 0);
        Assert.Equal(1, Cup.Instance.Statistics.Matches);

        // After a restart on the saved data, tournament 1's button leaves the start screen
        // showing, while tournament 0 resumes the saved cup with the same table on its second
        // match.
        session = Boot(keepData: true);
        Assert.Contains("== StartScreen ==", PickCup(session, 1, team: null));
        var screen = PickCup(session, 0, team: null);
        Assert.Equal(table, Table(screen));
        Assert.Contains("currentGroupMatchNumber: 2", screen);

        // Two more wins finish the group, and winning the first play-off match moves the stage
        // from 1 / 8 to 1 / 4, which the next restart keeps.
        Decide(session, 1, 0, 2);
        session.Execute("click startPlayOffButton");
        Decide(session, 1, 0);
        session = Boot(keepData: true);
        screen = PickCup(session, 0, team: null);
        Assert.Contains("== PlayOffScreen ==", screen);
        Assert.Contains("currentStageInfo: PLAY OFF 1 / 4", screen);

        session.Execute("press UIInputHandler.OnOptionsButtonClicked");
        // Starting a new game first shows a warning over the play-off screen. Confirming it
        // deletes the cup save, after which the options' new-game button is no longer active and
        // tournament 0 opens team selection.
        var warning = session.Execute("click startNewGameButton");
        Assert.Contains("== NewLeageWarningScreen ==", warning);
        Assert.Contains("currentStageInfo: PLAY OFF 1 / 4", warning);
        Assert.Contains("== OptionsScreen ==", session.Execute("click StartNewLeageButton"));
        Assert.False(GameManager.Instance.CupGameSavesExist);
        Assert.StartsWith("error: no active button", session.Execute("click startNewGameButton"));
        Assert.Contains("== TeamSelection ==", PickCup(session, 0, team: null));
    }

    [Fact]
    public void TheTeamListOutsideTheCupOnlyChangesTheTeamAndAnotherTournamentLeavesTheSavedCup()
    {
        var session = Boot();
        // FIRST_LAUNCH is set to 1 before the list is used from Start, so a team tap there returns
        // to the start screen.
        PlayerPrefs.SetInt("FIRST_LAUNCH", 1);
        // The list the cup opened, left without a pick, starts no cup when Start opens it next.
        Assert.Contains("== TeamSelection ==", PickCup(session, 0, team: null));
        session.Execute("press UIInputHandler.OnBackToStartScreenButtonClicked");
        session.Execute("press StartScreen.OnShowAllTeamsButtonClicked");
        Assert.Contains("== StartScreen ==", session.Execute("click TeamSelectionElement(Clone) 3"));
        Assert.False(GameManager.Instance.CupGameSavesExist);

        var table = Table(PickCup(session, CopaLibertadores));
        var cupTeam = Cup.Instance.UserTeam.Name;
        session.Execute("press UIInputHandler.OnOptionsButtonClicked");
        session.Execute("press OptionsScreen.OnChangeTeamButtonClicked");
        // ElementAt(8) reads the name of the element that the click with index 9 taps.
        var team = EngineHost.GameObjects.Where(g => g.name == "TeamSelectionElement(Clone)").ElementAt(8)
            .GetComponent<TeamSelectionElement>()._teamName.text;
        Assert.Contains("== OptionsScreen ==", session.Execute("click TeamSelectionElement(Clone) 9"));
        Assert.Contains("teamNameHolder: " + team.ToUpper(), session.Execute("press UIInputHandler.OnBackToStartScreenButtonClicked"));

        // With the team changed outside the cup, tournament 0 stays on Start with no team list.
        // Tournament 2 reopens the saved cup unchanged, still with the team it was started with.
        var screen = PickCup(session, 0, team: null);
        Assert.Contains("== StartScreen ==", screen);
        Assert.DoesNotContain("== TeamSelection ==", screen);
        Assert.Equal(table, Table(PickCup(session, CopaLibertadores, team: null)));
        Assert.Equal(cupTeam, Cup.Instance.UserTeam.Name);
    }

    private static PlayerSession Boot(bool keepData = false)
    {
        // Closing the login lets the following presses reach the start screen's buttons.
        var session = Game.Boot(keepData);
        session.Execute("press LoginScreen.Close");
        return session;
    }

    /// <summary>Cup selection, the tournament's button, then (when asked for) the team.</summary>
    private static string PickCup(PlayerSession session, int tournament, int? team = TeamElement)
    {
        session.Execute("press UIInputHandler.OnSelectCupButtonClicked");
        var screen = session.Execute("click Tournament" + tournament);
        // With team null, the screen after the tournament's click is returned as it is: team
        // selection for a new cup, or the cup's own screen when one is saved.
        return team == null ? screen : session.Execute("click TeamSelectionElement(Clone) " + team);
    }

    /// <summary>
    /// Starts the cup's next match from its screen, ends it with this score as the match's end
    /// does, and goes back to the menu, the given number of times. Returns the menu's screen.
    /// </summary>
    private static string Decide(PlayerSession session, int user, int opponent, int times = 1)
    {
        string screen = null;
        for (int i = 0; i < times; i++)
        {
            // The play-off screen starts its match with PlayButton and the group screen with
            // startPlayOffButton.
            session.Execute(session.Screen().Contains("== PlayOffScreen ==") ? "click PlayButton" : "click startPlayOffButton");
            // The score goes straight to the cup, standing in for the match's end, and the
            // one-second wait after leaving lets the menu come back.
            Cup.Instance.SetUserMatchResult(user, opponent);
            session.Execute("press UIInputHandler.OnBackToMenuButtonClicked");
            screen = session.Execute("wait 1");
        }
        return screen;
    }

    /// <summary>Wins the group, opens the play-off and plays it: 1 a win, 0 a loss.</summary>
    private static string Knockout(PlayerSession session, params int[] results)
    {
        // Three 1:0 wins put the user into the play-off. Each result then plays one round, 1 as a
        // 1:0 win and 0 as a 0:1 loss.
        Decide(session, 1, 0, 3);
        var screen = session.Execute("click startPlayOffButton");
        foreach (var won in results)
            screen = Decide(session, won, 1 - won);
        return screen;
    }

    /// <summary>The result icon on the tournament's button of the cup selection.</summary>
    private static string ResultIcon(PlayerSession session)
    {
        session.Execute("press UIInputHandler.OnSelectCupButtonClicked");
        // Single requires exactly one active resultIcon under this tournament's button.
        return EngineHost.GameObjects.Single(g => g.activeInHierarchy && g.name == "resultIcon" && g.transform.parent.name == "Tournament" + CopaLibertadores)
            .GetComponent<Image>().sprite.name;
    }

    /// <summary>
    /// Each row is six consecutive lines of the dump, with every line after the name indented by
    /// two spaces, and the rows come out in screen order.
    /// </summary>
    private static List<(string Name, int Matches, int Won, int Draw, int Lost, int Points)> Table(string screen)
        => Regex.Matches(screen, @"name: (.+)\n  matches: (\d+)\n  wins: (\d+)\n  draws: (\d+)\n  loses: (\d+)\n  points: (\d+)")
            .Select(m => (m.Groups[1].Value, int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value),
                int.Parse(m.Groups[5].Value), int.Parse(m.Groups[6].Value)))
            .ToList();
}
