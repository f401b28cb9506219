using System.Collections.Generic;
using Assets.Content.Scripts.Utilities;
using Xunit;

/// <summary>Achievements unlock by the statistics the match increments, once, and stay saved.</summary>
public class AchievementTests
{
    [Fact]
    public void TheFirstGoalUnlocksTheFirstGoalscorerAchievementOnce()
    {
        var session = Game.Boot();
        PlayerStatisticsHandler.IncrementScoredGoals();
        session.Execute("press UIInputHandler.OnAchievementsButtonClicked");
        Assert.Contains("[social] achievement YOUR_GOALSCORER_1_ACHIEVEMENT_ID: 100", Game.Log);
        Assert.DoesNotContain("GOALSCORER_5", Game.Log);

        session = Game.Boot(keepData: true);
        PlayerStatisticsHandler.IncrementScoredGoals();
        session.Execute("press UIInputHandler.OnAchievementsButtonClicked");
        Assert.Equal(2, PlayerStatisticsHandler.GetPlayerStatistics().ScoredGoals);
        Assert.Contains("[social] no achievements", Game.Log);

        // A saved list of another length (an older version's) is built anew, not added to.
        const string file = "/achievements.binary";
        var saved = DataManagingUtility<List<Achievement>>.LoadDataWithBinarryFormatter(file);
        DataManagingUtility<List<Achievement>>.SaveDataWithBinarryFormatter(saved.GetRange(0, 3), file);
        Game.Boot(keepData: true);
        Assert.Equal(saved.Count, DataManagingUtility<List<Achievement>>.LoadDataWithBinarryFormatter(file).Count);
    }
}
