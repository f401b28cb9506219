/*
 * Boots the game through Game.Boot and reads each screen back as text. The tests cover the login
 * the boot reaches, the NoInternet screen and its retry, the notices a newer server version
 * raises, and the name and country kept across a restart. Game.StartServer sets what the server
 * answers, and a boot with keepData reuses what the previous run saved.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The boot: loading, login, NoInternet and its retry, country change, the kept id.</summary>
public class BootTests
{
    [Fact]
    public void BootsThroughApplicationControllerToLogin()
    {
        var screen = Game.Boot().Screen();
        Assert.Contains("== LoginScreen ==", screen);
        // The login screen shows a generated name, "player" followed by digits, and the restart
        // test reads this same name back.
        Assert.Matches(@"nameHolder: player\d+", screen);
        // Game.Log collects the run's output, and any line marked [error] fails the test.
        Assert.DoesNotContain("[error]", Game.Log);
    }

    [Fact]
    public void OfflineShowsNoInternetAndTheRetryGoesOnToLogin()
    {
        Game.StartServer(offline: true);
        var session = Game.Boot();
        Assert.Contains("== NoInternetScreen ==", session.Screen());
        Assert.DoesNotContain("== LoginScreen ==", session.Screen());
        // The server is brought back online before the retry is pressed, and the two-second wait
        // lets the refresh move on to login.
        Game.StartServer();
        session.Execute("press NoInternetScreen.OnRefreshButtonClicked");
        var screen = session.Execute("wait 2");
        Assert.Contains("== LoginScreen ==", screen);
        Assert.DoesNotContain("== NoInternetScreen ==", screen);
    }

    [Fact]
    public void ANewerVersionShowsTheNoticeOverLoginAndACriticalOneStopsTheBoot()
    {
        // With versions (2, 1) the boot still ends on login with the update notice laid over it,
        // but with (2, 2) it stops at the critical screen and login never shows.
        Game.StartServer(versions: (2, 1));
        var session = Game.Boot();
        var screen = session.Screen();
        // The trailing newline ties the match to the end of the header line.
        Assert.Contains("== LoginScreen ==\n", screen);
        Assert.Contains("== NeedUpdateScreen ==", screen);
        Assert.DoesNotContain("== LoadingScreen ==", screen);
        screen = session.Execute("click CloseButton");
        Assert.Contains("== LoginScreen ==", screen);
        Assert.DoesNotContain("== NeedUpdateScreen ==", screen);

        Game.StartServer(versions: (2, 2));
        screen = Game.Boot().Screen();
        Assert.Contains("== CriticalUpdateScreen ==", screen);
        Assert.DoesNotContain("== LoginScreen ==", screen);
    }

    [Fact]
    public void ChangedCountryAndIdAreKeptAcrossRestarts()
    {
        var session = Game.Boot();
        var name = Regex.Match(session.Screen(), @"nameHolder: (player\d+)").Groups[1].Value;
        session.Execute("press LoginScreen.OnChangeCountryButtonClicked");
        // The later check that the country is no longer England shows that this pick took effect.
        session.Execute("click CountryView(Clone) 3");
        Assert.Contains("== LoginScreen ==", session.Execute("wait 1"));
        var country = Regex.Match(session.Execute("screen"), @"countryNameHolder: (.+)").Groups[1].Value;
        Assert.NotEqual("England", country);

        // keepData boots again on what the first session saved, so the same name and the new
        // country must come back.
        var screen = Game.Boot(keepData: true).Screen();
        Assert.Contains("nameHolder: " + name, screen);
        Assert.Contains("countryNameHolder: " + country, screen);
    }
}
