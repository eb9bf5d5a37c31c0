/*
 * The recount after a landing (SRecount, SMenuLeftRecount, SMenuRightRecount): the run's figures
 * and coins, the reward video, and the ways out with the interstitial ad first.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Each test lands through Land() and then checks the recount from the run values taken at the
/// landing.
/// </summary>
public class RecountTests : FlightTest
{
    /// <summary>Flies the first world with a short descent (no answers) and lands in the recount.</summary>
    void Land()
    {
        // A record of 20 lets any landing beat it, so the recount must save the new record; the
        // 100 coins are the starting total the run's coins add to.
        Fly(record: 20, money: 100);
        Run.weightUpgrade = 5;
        Until(() => Engine.CurrentScene == "SN_RECOUNT");
    }

    [Fact]
    public void TheRecountShowsTheRunSavesTheRecordAndAddsTheCoins()
    {
        Land();
        // Captured before any wait, because the run values may be reset when leaving the recount.
        int distance = Run.distance, coins = Run.money;
        Assert.True(distance > 20 && coins > 0);
        Do("wait 0.1");
        Assert.Equal(distance.ToString(), Text("Distance"));
        Assert.Equal(distance.ToString(), Text("Record"));
        Assert.Equal("0", Text("GreatPhotos"));
        Assert.Equal("0", Text("Substracts"));
        // The star's angle is read, then after five seconds it must have turned; the same wait
        // lets the coin count finish.
        float star = Named("starLeft").transform.eulerAngles.z;
        Do("wait 5");
        Assert.NotEqual(star, Named("starLeft").transform.eulerAngles.z);
        Assert.Equal(coins.ToString(), Text("RunCoins"));
        Assert.Equal((100 + coins).ToString(), Text("Coins"));
        // Integer arithmetic: a distance of 150 gives (150 + 900) * 72 / 1000 = 75600 / 1000 = 75
        // degrees for the map.
        Assert.Equal((distance + 900) * 72 / 1000, Named("Map").transform.eulerAngles.z, 0);
        Assert.NotNull(Named("Point(Clone)"));
        SGamePackageSave saved = Saved();
        Assert.Equal(100 + coins, saved.money);
        Assert.Equal(distance, saved.record);
    }

    [Fact]
    public void TheRewardVideoAddsItsCoinsToTheSavedTotal()
    {
        Land();
        int total = 100 + Run.money;
        // The reward video's popup opens only after about 2.6 seconds in the recount.
        Do("wait 2.6");
        Assert.Contains("popup VideoPopup open", Host.Show());
        Do("click Yes");
        total += SAdsManager.GetInstance().m_RewardAmount;
        Assert.Equal(total.ToString(), Text("Coins"));
        Assert.Equal(total, Saved().money);
    }

    [Theory]
    [InlineData("click Workshop", "SN_WORKSHOP")]
    [InlineData("click Retry", "WT_POCOYOWORLD")]
    [InlineData("key Escape", "SN_WORKSHOP")]
    public void TheWaysOutShowTheInterstitialFirst(string command, string scene)
    {
        Land();
        // Locked until the save, half a second on.
        Do("key Escape");
        Assert.DoesNotContain("Ads: interstitial shown", Log);
        // After the one-second wait the exit is unlocked; the interstitial is shown first while
        // the scene is still the recount.
        Do("wait 1", command);
        Assert.Contains("Ads: interstitial shown", Log);
        Assert.Equal("SN_RECOUNT", Engine.CurrentScene);
        Until(() => Engine.CurrentScene == scene, 5);
        Assert.Equal(0, Run.distance);
        Assert.Equal(WorldType.WT_POCOYOWORLD, Run.world);
        // The count includes the transition the flight entered through, so the workshop exit
        // expects 1 and a retry, which passes another transition on its way into the world,
        // expects 2.
        Assert.Equal(scene == "SN_WORKSHOP" ? 1 : 2, Log.FindAll(l => l == "Scene: SN_TRANSITION").Count);
    }
}
