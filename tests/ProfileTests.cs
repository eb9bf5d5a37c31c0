/*
 * Jobs 30 and 31 of shared/JOBS.md (the profile across a restart, ads off once bought), and the
 * rules of SSaveLoad and SGamePackageSave.setBirds.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ProfileTests : GameTest
{
    [Fact]
    public void Profile_SurvivesRestart()
    {
        SaveProfile(1234, 1, 2, 3, 1, 2500, "7", "33");
        SGamePackageSave save = SGamePackageSave.GetInstance();
        // gameBought is set on the profile in memory after SaveProfile, so it has to be saved
        // again to be stored.
        save.gameBought = true;
        SSaveLoad.save();
        Start();
        // The language is switched before the restart, so a language of 1 afterwards shows the
        // choice was stored at the moment it was made.
        Do("wait 0.2", "click Language", "wait 1", "click English");
        // A restart: the process's profile is gone, the boot reads the saved one.
        Start();
        Do("wait 0.2");
        save = SGamePackageSave.GetInstance();
        Assert.Equal(new[] { 1234, 2500, 1, 2, 3, 1, 1 },
            new[] { save.money, save.record, save.velocity, save.weight, save.burner, save.camera, save.language });
        Assert.Equal(new[] { "7", "33" }, save.getBirds());
        Assert.True(save.tutorial && save.gameBought);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Ads_OffInFlightsWhileBought(bool bought)
    {
        SGamePackageSave.GetInstance().tutorial = true;
        SGamePackageSave.GetInstance().gameBought = bought;
        SSaveLoad.save();
        Start("WT_POCOYOWORLD");
        Do("wait 0.5");
        // Both the top banner and the loaded interstitial depend only on the bought flag, so each
        // case expects the opposite of bought.
        Assert.Equal(!bought, Log.Contains("Ads: banner shown at Top"));
        Assert.Equal(!bought, SAdsManager.GetInstance().IsInterstitialLoad());
    }

    [Fact]
    public void SaveLoad_MissingFileKeepsProfileAndResetReplacesIt()
    {
        SGamePackageSave save = SGamePackageSave.GetInstance();
        save.money = 5;
        // With no stored file, load keeps the same profile object, and its 5 coins stay.
        SSaveLoad.load();
        Assert.Same(save, SGamePackageSave.GetInstance());
        SSaveLoad.save();
        SSaveLoad.resetSave();
        // resetSave swaps in a new, empty profile object.
        Assert.NotSame(save, SGamePackageSave.GetInstance());
        Assert.Equal(0, SGamePackageSave.GetInstance().money);
        SGamePackageSave.GetInstance().setSave(save);
        // The old object with 5 coins is put back, yet the load gives 0: resetSave has also
        // overwritten what the save just before it stored.
        SSaveLoad.load();
        Assert.Equal(0, SGamePackageSave.GetInstance().money);
    }

    [Fact]
    public void SetBirds_MergesWithoutDuplicates()
    {
        SGamePackageSave save = SGamePackageSave.GetInstance();
        save.setBirds(new List<string> { "3" });
        save.setBirds(new List<string> { "1", "3", "5", "5" });
        // "3" is kept first; of "1", "3", "5", "5" only "1" and one "5" are new, added in the
        // order first met.
        Assert.Equal(new[] { "3", "1", "5" }, save.getBirds());
    }
}
