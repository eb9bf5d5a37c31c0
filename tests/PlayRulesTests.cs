/*
 * The flight's rules on the game's state: the worlds' distances (SPlayVariables) before and after
 * the game is finished, the record mark on the bar (SMenuBarGame.setRecord), the world after the
 * last one with its weights (SLevelData.getRangeSubstract), the run's coins (SPlayGame), and the
 * sprite of a rare bird's photo (SMenuPhotoGame).
 */
using UnityEngine;
using Xunit;

public class PlayRulesTests : FlightTest
{
    /// <summary>Saves a profile past the tutorial with that record and opens a flight scene.</summary>
    void Open(string scene, int record = 0)
    {
        SaveProfile(record: record);
        Start(scene);
    }

    [Fact]
    public void EachWorldStartsWhereTheOneBeforeEnds()
    {
        Open("WT_POCOYOWORLD");
        SPlayVariables variables = Find<SPlayVariables>();
        int end = 0;
        foreach (bool finished in new[] { false, true })
            for (int world = 0; world < 5; world++)
            {
                Run.gameFinish = finished;
                Run.world = (WorldType)world;
                Assert.Equal(end, variables.getDistanceBalloon());
                Assert.True(variables.getMaxDistancePerWorld() > end);
                end = variables.getMaxDistancePerWorld();
            }
    }

    /// <summary>
    /// The mark stands where the balloon icon will be at the record (a world is 1800 m of the 620
    /// wide bar) when the record lies in the current world, at the bar's end when further on.
    /// </summary>
    [Theory]
    [InlineData(0, false, 450, 155)]
    [InlineData(1, false, 1800, 310)]
    [InlineData(1, false, 3000, 620)]
    [InlineData(0, true, 8550, 155)]
    [InlineData(1, true, 9900, 310)]
    public void TheRecordMarkStandsAtTheRecord(int world, bool finished, int record, int offset)
    {
        Open("WT_POCOYOWORLD", record);
        Run.world = (WorldType)world;
        Run.gameFinish = finished;
        Do("wait 0.1");
        Assert.True(Named("RecordMark").activeSelf);
        Assert.Equal(offset, Named("RecordMark").transform.localPosition.x - Named("BalloonIcon").transform.localPosition.x, 0);
    }

    /// <summary>
    /// At the last world's distance the game is finished, the world wraps to the first, the flight
    /// goes on from the distance reached, and the weights come from the last world's row.
    /// </summary>
    [Fact]
    public void AfterTheLastWorldTheFinishedGameGoesOnFromTheFirst()
    {
        Open("WT_SNOW");
        Run.world = WorldType.WT_SNOW;
        Run.distance = 8050;
        Run.velocityUpgrade = 10;
        Run.weightUpgrade = 60;
        Run.timeToPlay = 60;
        Run.cameraPosition = Camera.main.transform.position;
        Run.cameraRotation = Quaternion.identity;
        Run.balloonPosition = Named("Balloon").transform.position;
        Until(() => Engine.CurrentScene == "WT_POCOYOWORLD", 20);
        Assert.Contains("Scene: SN_TRANSITION", Log);
        Assert.True(Run.gameFinish);
        Assert.Equal(WorldType.WT_POCOYOWORLD, Run.world);
        Do("wait 0.1");
        Assert.True(int.Parse(Text("Distance")) >= 8100);
        Assert.DoesNotContain("Sound: TS_ENTER_BALLOON", Log);
        Round();
        for (int i = 0; i < 50; i++, Menu.startSubstract())
            Assert.InRange(Menu.getNumberToSubstract(), 12, 24);
    }

    /// <summary>The camera upgrade (20% at level 2) adds to the photos' coins, rounded down.</summary>
    [Fact]
    public void TheCameraUpgradeAddsToThePhotoCoins()
    {
        Fly(camera: 2);
        Run.weightUpgrade = 3;
        Photograph(OneBird);
        Until(() => Engine.CurrentScene == "SN_RECOUNT", 120);
        Assert.Equal(1, Run.goodPhoto);
        Assert.Equal(0, Run.doublePhoto);
        Assert.Equal(Run.distance / 10 + 12 + 5 * Run.substracts, Run.money);
    }

    [Fact]
    public void ARareBirdsPhotoShowsOneOfItsRaritysSprites()
    {
        Open("WT_POCOYOWORLD");
        int[] rare = Find<SLevelData>().getSpriteBirdRarity(1);
        for (int i = 0; i < 20; i++)
        {
            Find<SMenuPhotoGame>().setPhoto(TypePhoto.TP_NEAR, TypeBird.TB_GAVIOTA, 1, 1);
            Assert.Contains(int.Parse(Named("PhotoBird").GetComponent<UnityEngine.UI.Image>().sprite.name) - 1, rare);
        }
    }
}
