/*
 * Walks the tutorial scene that a first team choice loads, shooting through two tasks, skipping
 * the third and returning to Start with no interstitial in the log.
 */
using Xunit;

/// <summary>The tutorial scene that the first team choice loads.</summary>
public class TutorialTests
{
    [Fact]
    public void FirstTeamChoiceRunsTheTasksInOrderToTheConclusionAndBackToStartWithoutAnAd()
    {
        var session = Game.Boot();
        session.Execute("press LoginScreen.Close");
        session.Execute("press StartScreen.OnShowAllTeamsButtonClicked");
        session.Execute("click TeamSelectionElement(Clone) 2");
        var screen = session.Execute("wait 0.5");
        foreach (var task in new[] { "TASK 1", "TASK 2" })
        {
            Assert.Contains("Message: " + task, screen);
            // A miss puts the ball back for another try; a goal moves on after a pause.
            for (int shot = 0; shot < 10 && screen.Contains(task); shot++)
            {
                session.Execute("swipe 540 300 540 1200");
                // Six seconds covers the shot plus the pause before the next task.
                screen = session.Execute("wait 6");
            }
        }
        Assert.Contains("Message: TASK 3", screen);
        Assert.DoesNotContain("Well done", screen);

        // The skip goes straight to the conclusion, so no task text is left.
        screen = session.Execute("click SkipButton");
        Assert.DoesNotContain("TASK", screen);
        Assert.Contains("Well done", screen);
        screen = session.Execute("click BackToMenuButton");
        Assert.Contains("== StartScreen ==", screen);
        Assert.DoesNotContain("== TutorialScreen ==", session.Execute("wait 1"));
        Assert.DoesNotContain("interstitial", Game.Log);
    }
}
