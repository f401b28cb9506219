/*
 * Checks the energy held by ApplicationController's EnergyController. Match starts raised through
 * PvPEventsHolder spend it and start a restore timer, and values saved in PlayerPrefs refill it by
 * the clock across a restart. The store's buttons grant endless energy only after BillingStandIn
 * is set to pay.
 */
using System;
using Assets.Content.Scripts.AdsAndPurchasing;
using Assets.Content.Scripts.Core.PvP;
using Assets.Content.Scripts.System;
using UnityEngine;
using Xunit;

/// <summary>Energy: spent per match (as MatchController raises its start), capped, restored by the clock; the store unpaid.</summary>
public class EnergyAndStoreTests
{
    [Fact]
    public void MatchesSpendEnergyDownToTheEndedEnergyScreenWhoseFreeEnergyAdds()
    {
        var session = Game.Boot();
        session.Execute("press LoginScreen.Close");
        var energy = ApplicationController.Instance.EnergyController;
        // Five match starts empty the energy, and 1.1 s later the restore timer reads just under
        // five minutes.
        for (var i = 0; i < 5; i++)
            PvPEventsHolder.Instance.InvokeOnMatchStarted();
        var screen = session.Execute("wait 1.1");
        Assert.Contains("currentEnergyAmountHolder: 0", screen);
        Assert.Matches(@"timerValueHolder: 4:5\d", screen);

        // With no energy, Play Online opens the ended-energy screen instead of a match, and its
        // free-energy button brings the amount to 2.
        Assert.Contains("== EndedEnergyScreen ==", session.Execute("press StartScreen.OnPlayOnlineButtonClicked"));
        Assert.Contains("currentEnergyAmountHolder: 2", session.Execute("press EndedEnergyScreen.OnFreeEnergyButtonClicked"));
        // Adding past the cap clamps the amount to MaxEnergyAmount, and with energy full the
        // restore timer is zero.
        energy.AddEnergy(100);
        Assert.Equal(energy.MaxEnergyAmount, energy.EnergyAmount);
        Assert.Equal(0f, energy.RestoringTime);
    }

    [Fact]
    public void EnergyComesBackByTheClockWhileTheGameIsClosed()
    {
        Game.Boot();
        PlayerPrefs.SetInt("ENERGY_AMOUNT", 3);
        // The restore start is set 750 s back with 3 saved. Two whole 300 s periods add 2 for a
        // total of 5, and about 150 s remain of the third.
        PlayerPrefs.SetString("ENERGY_RESTORE_START", DateTime.UtcNow.AddSeconds(-2.5 * 300).Ticks.ToString());
        Game.Boot(keepData: true);
        var energy = ApplicationController.Instance.EnergyController;
        Assert.Equal(5, energy.EnergyAmount);
        Assert.InRange(energy.RestoringTime, 140f, 151f);
    }

    [Fact]
    public void UnpaidStoreGrantsNothingAndOnlyAPaidEndlessEnergyStopsTheSpending()
    {
        var session = Game.Boot();
        session.Execute("press LoginScreen.Close");
        session.Execute("press StartScreen.OnShopButtonClicked");
        session.Execute("press StoreScreen.OnBuyEnergyButtonClicked");
        session.Execute("press StoreScreen.OnRemoveAdsButtonClicked");
        session.Execute("press StoreScreen.OnOptionsButtonClicked");
        session.Execute("click RestoreButton");
        // Restoring with nothing paid reports zero products.
        Assert.Contains("[Billing] restore: 0 product(s)", Game.Log);
        // Only what the scenes' buttons call is pressed: not the energy controller behind the purchase.
        Assert.StartsWith("error: press calls a screen", session.Execute("press EnergyController.SetEndlessEnergyActivityState true"));
        var energy = ApplicationController.Instance.EnergyController;
        Assert.False(energy.EndlessEnergyIsActive);
        // NoAdsIsAlreadyPurchased reads true, but endless energy stays off, so a match start still
        // takes the amount down to 8.
        Assert.True(AdMob.NoAdsIsAlreadyPurchased);
        PvPEventsHolder.Instance.InvokeOnMatchStarted();
        Assert.Equal(8, energy.EnergyAmount);

        // Once billing pays, buying energy turns endless energy on, and a match start leaves the
        // amount at 10.
        BillingStandIn.PayForTests(true);
        session.Execute("press OptionsScreen.OnShopButtonClicked");
        session.Execute("press StoreScreen.OnBuyEnergyButtonClicked");
        PvPEventsHolder.Instance.InvokeOnMatchStarted();
        Assert.True(energy.EndlessEnergyIsActive);
        Assert.Equal(10, energy.EnergyAmount);
    }
}
