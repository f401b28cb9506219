/*
 * Plays the online cup through the game's own screens and checks the cup screen the player returns
 * to after each match. OpenCup closes the login screen and opens the cup from Start. CupMatch
 * presses FIGHT, waits for the match HUD, plays the given kicks through MatchTests.Play, goes back
 * to the menu and returns the screen one game second later. Game.Boot(keepData: true) restarts on
 * the same data folder and server, so cup progress must survive the restart.
 */
using System.Text.RegularExpressions;
using Assets.Content.Scripts.System;
using Xunit;

/// <summary>
/// The online cup from Start's cup button: each stage a match against the lobby's bot (the test
/// decides each shot, as in MatchTests), back on the cup screen after each match.
/// </summary>
public class PvPCupTests
{
    /// <summary>
    /// The tests expect Win to end a match won and Loss to end it lost; the two strings use the
    /// same letters in swapped order.
    /// </summary>
    private const string Win = "GMGMGMGM", Loss = "MGMGMGMG";

    [Fact]
    public void EachWinAdvancesAStageAndTheWonFinalPaysTheRewardAndRaisesTheLevelAfterARestartToo()
    {
        var session = OpenCup(Game.Boot());
        Assert.Contains("alertInfoText: Win 4 matches / to get reward", session.Screen());
        // (.|\n)* spans lines, so the screen after the alert must list 1/8 somewhere before 1/4.
        Assert.Matches("cupStageText: PLAY OFF 1/8\n(.|\n)*cupStageText: PLAY OFF 1/4", session.Execute("click alertButton"));
        // Each pair is the stage the win is shown on and the stage FIGHT offers next, so three
        // wins take the cup from 1/8 to the final.
        foreach (var (won, next) in new[] { ("1/8", "PLAY OFF 1/4"), ("1/4", "PLAY OFF 1/2"), ("1/2", "FINAL") })
            Assert.Matches($"winLable: WIN\n  cupStageText: PLAY OFF {won}\n  homeScore: 3\n(.|\n)*startingPannel: FIGHT\n  cupStageText: {next}\n", CupMatch(session, Win));

        var data = ApplicationController.Instance.DataBaseHolder;
        int ranking = data.PlayerInformation.Ranking;
        var screen = CupMatch(session, Win);
        Assert.Matches("winLable: WIN\n  cupStageText: CHAMPION\n  homeScore: 3\n", screen);
        Assert.Contains("nextButton: NEXT", screen);
        // The final's win adds 110 to the ranking read before it, so 500 would become 610.
        Assert.Equal(ranking + 10 + 100, data.PlayerInformation.Ranking);

        // After the restart on kept data, the champion stage must still show.
        session = OpenCup(Game.Boot(keepData: true));
        Assert.Contains("cupStageText: CHAMPION", session.Screen());
        session.Execute("click nextButton");
        session.Execute("click nextButton");
        // The third NEXT click is the one that shows level 2.
        Assert.Contains("cupLevelValueHolder: LVL 2", session.Execute("click nextButton"));
        screen = session.Execute("press StartScreen.OnPVPCupButtonClicked");
        Assert.Contains("reward: 200", screen);
        Assert.Matches("cupStageText: PLAY OFF 1/8\n(.|\n)*cupStageText: PLAY OFF 1/4", session.Execute("click alertButton"));
    }

    [Fact]
    public void AQuitCupContinuesAndALossShowsTheAlertAndStartsTheCupAgain()
    {
        var session = OpenCup(Game.Boot());
        session.Execute("click alertButton");
        CupMatch(session, Win);

        // Restarting after one win keeps the cup at 1/4 rather than starting over.
        session = OpenCup(Game.Boot(keepData: true));
        Assert.Matches("startingPannel: FIGHT\n  cupStageText: PLAY OFF 1/4\n", session.Screen());
        var screen = CupMatch(session, Loss);
        Assert.Contains("alertInfoHeader: You lose", screen);
        Assert.Contains("alertButton: TRY AGAIN", screen);

        // TRY AGAIN resets the cup to level 1 with the intro alert, whose button then opens stage
        // 1/8.
        screen = session.Execute("click alertButton");
        Assert.Contains("alertInfoText: Win 4 matches / to get reward", screen);
        Assert.Contains("cupLVL: LVL 1", screen);
        Assert.Matches("startingPannel: FIGHT\n  cupStageText: PLAY OFF 1/8\n", session.Execute("click alertButton"));
    }

    private static PlayerSession OpenCup(PlayerSession session)
    {
        session.Execute("press LoginScreen.Close");
        session.Execute("press StartScreen.OnPVPCupButtonClicked");
        return session;
    }

    /// <summary>FIGHT, the match against the bot with the kicks given, and back to the cup screen.</summary>
    private static string CupMatch(PlayerSession session, string kicks)
    {
        var screen = session.Execute("click startingPannel");
        while (!screen.Contains("UserGoalsCount"))
        {
            // The wait is bounded by the engine's unscaled game time, not the wall clock.
            Assert.True(UnityEngine.Time.unscaledTime < 600, "no match HUD");
            screen = session.Execute("wait 0.5");
        }
        Assert.Contains("== InMatchResultView ==", MatchTests.Play(session, kicks).Screen);
        session.Execute("click BackToMenuButton");
        return session.Execute("wait 1");
    }
}
