/*
 * Boots into the menu and checks what the options, team selection, rating, hall of fame,
 * season-end and country screens show. Some checks read screen dumps, and the rating and season
 * checks read the live components found through EngineHost.GameObjects. Game.StartServer sets what
 * the server answers, and calling it again after a boot gives later calls a fresh server.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.UI.Common;
using Assets.Content.Scripts.UI.Screens.HallOfFame;
using UnityEngine;
using Xunit;

/// <summary>Options, team selection, the rating tables, hall of fame and the season's end.</summary>
public class MenuScreenTests
{
    [Fact]
    public void ChosenTeamShowsOnStartAndOptionsAndIsHighlightedInTheSortedRating()
    {
        var session = Game.Boot();
        var player = Regex.Match(session.Screen(), @"nameHolder: (player\d+)").Groups[1].Value;
        // FIRST_LAUNCH is set to 1 before the team list is opened from Start, so the choice
        // returns to the start screen.
        PlayerPrefs.SetInt("FIRST_LAUNCH", 1);
        session.Execute("press LoginScreen.Close");
        session.Execute("press StartScreen.OnShowAllTeamsButtonClicked");
        // ElementAt(4) reads the name of the element that the click with index 5 taps.
        var team = EngineHost.GameObjects.Where(g => g.name == "TeamSelectionElement(Clone)").ElementAt(4)
            .GetComponent<TeamSelectionElement>()._teamName.text;
        Assert.Contains("teamNameHolder: " + team.ToUpper(), session.Execute("click TeamSelectionElement(Clone) 5"));
        var options = session.Execute("press StartScreen.OnOptionsButtonClicked");
        Assert.Contains("teamNameHolder: " + team.ToUpper(), options);
        Assert.Contains("nameHolder: " + player, options);

        session.Execute("press OptionsScreen.OnRatingButtonClicked");
        var teams = Rows("Teams");
        // The Teams rating has 80 rows in descending order of points, and only the chosen team's
        // row has its highlighted background active.
        Assert.Equal(80, teams.Count);
        Assert.Equal(teams.Select(r => r.Points).OrderByDescending(p => p), teams.Select(r => r.Points));
        Assert.Equal(new[] { team }, teams.Where(r => r.Highlighted).Select(r => r.Name));
        foreach (var table in new[] { "CountryRating", "WorldRating" })
            Assert.Equal(new[] { player }, Rows(table).Where(r => r.Highlighted).Select(r => r.Name));
        Assert.DoesNotContain("[error]", Game.Log);
    }

    [Fact]
    public void SeasonEndShowsTheFinalistsAtBootAndHallOfFameTheRunningSeasonsDaysLeft()
    {
        Game.StartServer(seasonEnded: true);
        var session = Game.Boot();
        // The season-ended server is only needed for the boot, so a normal one is started before
        // the hall of fame is opened.
        Game.StartServer();
        var finalists = session.Screen();
        Assert.Contains("== SeasonCompletedScreen ==", finalists);
        Assert.Contains("nameHolder: AUTUMN SEASON", finalists);
        // The finalists screen shows six positionHolder entries.
        Assert.Equal(6, Regex.Matches(finalists, "positionHolder").Count);

        session.Execute("press SeasonCompletedScreen.OnGoToHallOfFameButtonClicked");
        var seasons = EngineHost.GameObjects.First(g => g.activeInHierarchy && g.name == "TeamSeasons").GetComponentsInChildren<SeasonInfoView>();
        // The hall of fame lists the running season first, not completed, and after it the
        // finished season, whose first rating row holds position 1.
        Assert.Equal(new[] { false, true }, seasons.Select(s => s.IsCompleted));
        // The last season's End string is parsed in this fixed format, and days left are the whole
        // days from now, as TimeSpan.Days truncates them.
        var end = DateTime.ParseExact(ApplicationController.Instance.DataBaseHolder.AllSeasonsInfo.Last().End, "yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
        Assert.Equal((end - DateTime.Now).Days.ToString(), seasons[0].DaysLeftHolder.text);
        Assert.Equal("1", seasons[1].ElementInRatingViews[0].PositionHolder.text);
    }

    [Fact]
    public void ACountryChangeThatFailsCanBeTriedAgain()
    {
        var session = Game.Boot();
        session.Execute("press LoginScreen.Close");
        session.Execute("press StartScreen.OnOptionsButtonClicked");
        session.Execute("press OptionsScreen.OnChangeCountryButtonClicked");
        // The server the game talks to goes away; a fresh one serves the next test.
        Game.StartServer();
        session.Execute("click CountryView(Clone) 3");
        // Each tap fails against the server that is gone and logs one setCountry error, while the
        // country list stays open for the next try.
        Assert.Contains("== CountrySelectionScreen ==", session.Execute("click CountryView(Clone) 3"));
        Assert.Equal(2, Regex.Matches(Game.Log, "ERROR: setCountry").Count);
    }

    /// <summary>The rows under a rating table's content holder: name, points, highlighted.</summary>
    private static List<(string Name, int Points, bool Highlighted)> Rows(string holder)
        => EngineHost.GameObjects.First(g => g.activeInHierarchy && g.name == holder).GetComponentsInChildren<ElementInRatingView>()
            .Select(r => (r.NameHolder.text, int.Parse(r.PointsHolder.text), r.transform.Find("highlightedBackground").gameObject.activeSelf))
            .ToList();
}
