using System;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Content.Scripts.Core.Match.MatchLogic;
using Assets.Content.Scripts.Core.Match.StrikeLogic;
using Assets.Content.Scripts.System;
using Xunit;

/// <summary>
/// Matches against the bot: a whole first match as the player plays it, then the turn rules with
/// each shot's outcome fixed by the test (in place of the goal plugin's decision).
/// </summary>
public class MatchTests
{
    private const string Straight = "swipe 540 300 540 1200", Wide = "swipe 540 300 1000 1100";

    [Fact]
    public void PlaysAWholeFirstMatchAgainstTheBotWithTheTutorialsOnce()
    {
        var session = StartMatch();
        var screen = session.Screen();
        Assert.Contains("UserGoalsCount: 0", screen);
        Assert.Contains("AiGoalsCount: 0", screen);
        Assert.Matches("AiTeamName: .+", screen);

        int shotTutorials = 0, keeperTutorials = 0, kicks = 0;
        bool paused = false;
        while (!screen.Contains("== InMatchResultView =="))
        {
            Assert.True(UnityEngine.Time.unscaledTime < 600, "the match does not end");
            if (screen.Contains("ShotTutorialOkButton"))
            {
                Assert.Equal(0, kicks);
                shotTutorials++;
                screen = session.Execute("click ShotTutorialOkButton");
            }
            else if (screen.Contains("GoalkeeperTutorialOkButton"))
            {
                Assert.Contains("AiShots: - - - - -", screen);
                keeperTutorials++;
                screen = session.Execute("click GoalkeeperTutorialOkButton");
            }
            else if (MatchController.Instance.IsMyTurn && StrikeController.Instance.StrikeIsAllowed && !paused)
            {
                // Paused, the turn's 10 s run out only after continuing.
                paused = true;
                var before = session.Execute("click PauseButton");
                Assert.Contains("== PauseScreen ==", before);
                Assert.Equal(before, session.Execute("wait 12"));
                screen = session.Execute("click ContinueButton");
                Assert.DoesNotContain("PauseScreen", screen);
            }
            else if (MatchController.Instance.IsMyTurn && StrikeController.Instance.StrikeIsAllowed)
            {
                // The second kick is let run out; every third goes wide.
                screen = session.Execute(++kicks == 2 ? "wait 10.5" : kicks % 3 == 0 ? Wide : Straight);
            }
            else
            {
                screen = session.Execute(screen.Contains("DiveLeftButton") ? "click DiveLeftButton" : "wait 0.5");
            }
        }
        Assert.Equal((1, 1), (shotTutorials, keeperTutorials));
        Assert.Equal(screen, session.Execute("wait 1"));

        var score = Regex.Match(screen, @"Score: .+ (\d+) : (\d+) ");
        int user = int.Parse(score.Groups[1].Value), bot = int.Parse(score.Groups[2].Value);
        Assert.Contains(user > bot ? "Result: YOU WIN" : "Result: YOU LOSE", screen);
        var statistics = PlayerStatisticsHandler.GetPlayerStatistics();
        Assert.Equal((user, user > bot ? 1 : 0), (statistics.ScoredGoals, statistics.MatchVictories));
        Assert.True(statistics.Misses >= 2 && statistics.Shots == kicks);

        var data = ApplicationController.Instance.DataBaseHolder;
        var points = int.Parse(Regex.Match(screen, @"Points: \+(\d+)").Groups[1].Value);
        Assert.Equal(points, data.PlayerInformation.Ranking);
        Assert.Equal((user, bot), (data.PlayerStatistic.Single().SelfGoals, data.PlayerStatistic.Single().EnemyGoals));

        // The rewarded ad multiplies the points; only the extra points are sent, not the match again.
        points *= MatchController.Instance.WatchingAdFactor;
        Assert.Contains("Points: +" + points, session.Execute("click DoublePointsButton"));
        Assert.Equal((points, 1), (data.PlayerInformation.Ranking, data.PlayerStatistic.Count));

        screen = session.Execute("click BackToMenuButton");
        Assert.Contains("== StartScreen ==", screen);
        Assert.Contains("ratingValueHolder: " + points, screen);
        Assert.Contains("currentEnergyAmountHolder: 8", screen);
    }

    [Fact]
    public void EndsEarlyOnceTheTrailingSideCannotDrawWithItsShotsLeftAndCountsThePoints()
    {
        var session = StartMatch();
        var (screen, kicks) = Play(session, "GMGMGMGM");
        Assert.Equal(6, kicks);
        Assert.Contains("Result: YOU WIN", screen);
        Assert.Matches(@"Score: .+ 3 : 0 ", screen);
        Assert.Contains("Points: +10", screen);

        session.Execute("click BackToMenuButton");
        StartMatch(session);
        (screen, kicks) = Play(session, "MGMGMGMG");
        Assert.Equal(6, kicks);
        Assert.Contains("Result: YOU LOSE", screen);
        Assert.Contains("Points: +3", screen);
    }

    [Fact]
    public void ATieAfterFiveTurnsGoesToSuddenDeathOnFreshShotMarksInEveryMatch()
    {
        var session = StartMatch();
        Play(session, "GGGGGGGGGG");
        Play(session, "GG");
        Assert.Contains("UserShots: O - - - -", session.Screen());
        Assert.Contains("AiShots: O - - - -", session.Screen());
        Play(session, "G");
        Assert.Contains("UserShots: O O - - -", session.Screen());
        var (screen, _) = Play(session, "MG");
        Assert.Matches(@"Score: .+ 7 : 6 ", screen);
        Assert.Contains("Points: +18", screen);

        // The next match of the session has five regular turns again: the bot answers the user's
        // sudden-death goal.
        session.Execute("click BackToMenuButton");
        StartMatch(session);
        Play(session, "GGGGGGGGGGG");
        Assert.DoesNotContain("InMatchResultView", session.Screen());
        (screen, _) = Play(session, "M");
        Assert.Matches(@"Score: .+ 6 : 5 ", screen);
    }

    /// <summary>
    /// Play Online from Start (of a new player when no session is given); waits for the lobby's
    /// bot and the pre-match fly-over, swiping during the fly-over (which must not kick).
    /// </summary>
    internal static PlayerSession StartMatch(PlayerSession session = null)
    {
        if (session == null)
        {
            session = Game.Boot();
            session.Execute("press LoginScreen.Close");
        }
        var screen = session.Execute("press StartScreen.OnPlayOnlineButtonClicked");
        while (!screen.Contains("UserGoalsCount"))
        {
            Assert.True(UnityEngine.Time.unscaledTime < 600, "no match HUD");
            screen = session.Execute(screen.Contains("InMatchView") ? Straight : "wait 0.5");
        }
        Assert.Contains("UserShots: - - - - -", session.Execute("wait 2"));
        return session;
    }

    /// <summary>
    /// Takes the kicks in turn (the user's, then the bot's), each a goal (G) or a miss (M), until
    /// the match ends; returns the screen and the kicks taken. The user swipes and the bot shoots
    /// as in play, but the test, not the goal plugin, decides each shot. Tutorials are closed.
    /// </summary>
    internal static (string Screen, int Kicks) Play(PlayerSession session, string kicks)
    {
        GoalDetermine.share.enabled = false;
        string screen = session.Screen();
        for (int kick = 0; kick < kicks.Length; kick++)
        {
            bool mine = MatchController.Instance.IsMyTurn;
            while (!screen.Contains("== InMatchResultView ==")
                   && !(mine ? StrikeController.Instance.StrikeIsAllowed : !MatchController.Instance.IsMyTurn && screen.Contains("DiveLeftButton")))
            {
                Assert.True(UnityEngine.Time.unscaledTime < 900, "the turn does not come");
                var tutorial = new[] { "ShotTutorialOkButton", "GoalkeeperTutorialOkButton" }.FirstOrDefault(screen.Contains);
                screen = session.Execute(tutorial != null ? "click " + tutorial : "wait 0.25");
                mine = MatchController.Instance.IsMyTurn;
            }
            if (screen.Contains("== InMatchResultView =="))
                return (screen, kick);
            if (mine)
                session.Execute(Straight);
            GoalDetermine.EventFinishShoot(kicks[kick] == 'G', Area.None);
            screen = session.Execute("wait 2.5");
        }
        return (screen, kicks.Length);
    }
}
