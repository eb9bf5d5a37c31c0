/*
 * A world's flight (SPlayGame): its start, the subtraction and photo rounds, the landing, the end
 * of a world and the back popup. FlightTest is the base of the tests that fly: a profile past the
 * tutorial, a flight started as a player starts it, and the moves a player makes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public abstract class FlightTest : GameTest
{
    protected static SPermanentGameVariables Run { get { return SPermanentGameVariables.GetInstance(); } }

    protected static SMenuSubstractGame Menu { get { return Find<SMenuSubstractGame>(); } }

    protected static string Say(string key)
    {
        return SUtils.GetInstance().getStringFromXml(key);
    }

    /// <summary>The first active object of that name.</summary>
    protected static GameObject Named(string name)
    {
        return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    protected static string Text(string name)
    {
        return Named(name).GetComponent<Text>().text;
    }

    protected static float Y(string name)
    {
        return Named(name).transform.position.y;
    }

    /// <summary>Runs frames until the test holds, for at most that much game time.</summary>
    protected static void Until(Func<bool> test, float seconds = 60)
    {
        for (float t = 0; !test(); t += Engine.FrameTime)
        {
            Assert.True(t < seconds, "timed out");
            Engine.Step();
        }
    }

    /// <summary>
    /// Saves a profile past the tutorial with these upgrade levels and record, boots, and goes from
    /// the main menu's Play through the workshop's Play into the first world.
    /// </summary>
    protected void Fly(int velocity = 0, int weight = 0, int burner = 0, int camera = 0, int record = 0, int money = 0)
    {
        SaveProfile(money, velocity, weight, burner, camera, record);
        Start();
        Do("wait 0.1", "click Play", "wait 1", "click Play", "wait 3");
        Assert.Equal("WT_POCOYOWORLD", Engine.CurrentScene);
    }

    /// <summary>Waits for a new subtraction round, the sacks in view; gives the target.</summary>
    protected int Round()
    {
        Until(() => Menu != null && Menu.isSubstractShowing() && Menu.m_ListBags.All(b => b.IsInteractable()));
        Do("wait 0.6");
        return Menu.getNumberToSubstract();
    }

    protected static int[] Values()
    {
        return Menu.m_ListBags.Select(b => int.Parse(b.GetComponentInChildren<Text>().text)).ToArray();
    }

    /// <summary>Indexes of sacks (fewest first) whose values sum to the weight, or null.</summary>
    protected static int[] Sum(int[] values, int weight)
    {
        IEnumerable<int[]> sets = Enumerable.Range(1, 31).Select(m => Enumerable.Range(0, 5).Where(i => (m >> i & 1) == 1).ToArray());
        return sets.OrderBy(s => s.Length).FirstOrDefault(s => s.Sum(i => values[i]) == weight);
    }

    protected void TapSacks(IEnumerable<int> sacks)
    {
        foreach (int i in sacks)
            Do("tap Sack" + (i + 1));
    }

    /// <summary>Waits for a round and clears its weight exactly.</summary>
    protected void AnswerRight()
    {
        int weight = Round();
        TapSacks(Sum(Values(), weight));
    }

    protected static List<GameObject> Birds()
    {
        return Engine.Objects.Where(o => o.layer == 8 && o.activeInHierarchy).ToList();
    }

    protected static RaycastHit[] Hits(Vector3 screen)
    {
        return Physics.RaycastAll(Camera.main.ScreenPointToRay(screen), Mathf.Infinity, 1 << 8);
    }

    protected void Tap(Vector3 screen)
    {
        Do(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", screen.x, screen.y));
    }

    /// <summary>
    /// Plays on (clearing each round) until a photo round offers a point to aim at, taps it and
    /// waits for the photo to show; gives the point.
    /// </summary>
    protected Vector3 Photograph(Func<List<GameObject>, Vector3?> aim, float seconds = 150)
    {
        for (float t = 0; t < seconds; t += Engine.FrameTime)
        {
            if (Menu != null && Menu.isSubstractShowing() && Menu.m_ListBags.All(b => b.IsInteractable()))
                AnswerRight();
            Vector3? point = Menu == null || Find<SMenuPhotoGame>().getIsPhotoReveal() ? null : aim(Birds());
            if (point.HasValue)
            {
                Tap(point.Value);
                if (Find<SMenuPhotoGame>().getIsPhotoReveal())
                    return point.Value;
            }
            Engine.Step();
        }
        throw new Exception("no photo taken");
    }

    /// <summary>A bird alone under its point on screen.</summary>
    protected static Vector3? OneBird(List<GameObject> birds)
    {
        return birds.Select(b => Host.ScreenPoint(b)).Where(p => p.x > 0 && p.x < Screen.width && Hits(p).Length == 1).Cast<Vector3?>().FirstOrDefault();
    }
}

public class FlightTests : FlightTest
{
    /// <summary>Also with a terrain set of one tile, which then follows itself.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheFirstWorldStartsWithTheWalkAndTheRiseAndScrolls(bool oneTerrain)
    {
        Fly(record: 450);
        STerrains terrains = Find<STerrains>();
        if (oneTerrain)
            terrains.m_ArrayPrefabs = terrains.m_ArrayPrefabs.Take(1).ToArray();
        Func<GameObject[]> tiles = () => Engine.Objects.Where(o => o.name.StartsWith("Terrain0_") && o.name.EndsWith("(Clone)")).ToArray();
        GameObject firstTile = tiles().OrderBy(o => o.transform.position.x).First();
        Assert.True(Named("RecordMark").activeSelf);
        Until(() => Log.Contains("Sound: TS_BURNER"));
        Assert.Single(Log, "Sound: TS_ENTER_BALLOON");
        Assert.Equal(string.Empty, Text("Distance"));
        Do("wait 4");
        Assert.True(Camera.main.transform.position.y > 13);
        Assert.True(int.Parse(Text("Distance")) > 0);
        float icon = Named("BalloonIcon").transform.localPosition.x;
        Do("wait 30");
        Assert.True(firstTile == null);
        Assert.True(tiles().Length >= 2);
        Assert.True(Named("BalloonIcon").transform.localPosition.x > icon);
    }

    [Fact]
    public void AnExactAnswerPausesTheDescentAndLeadsToPhotos()
    {
        Fly();
        int weight = Round();
        Assert.Equal(Say("erase") + " " + weight + " " + Say("kilos"), Text("Target"));
        int[] values = Values();
        int[] sacks = Sum(values, weight);
        Assert.NotNull(sacks);
        float y = Y("Balloon");
        TapSacks(sacks.Take(1));
        Assert.Equal(weight + " - " + values[sacks[0]] + " = " + (weight - values[sacks[0]]), Text("Line1"));
        TapSacks(sacks.Skip(1));
        Assert.True(Y("Balloon") < y);
        Assert.Equal(Say("goodanswer"), Text("Message"));
        Assert.Equal("face_happy", Named("Face").GetComponent<Image>().sprite.name);
        Assert.Equal(1, Run.substracts);
        y = Y("Balloon");
        Until(() => Birds().Count > 0);
        Assert.Equal(y, Y("Balloon"));
    }

    [Fact]
    public void PhotosOfOneBirdTwoBirdsAndTheEmptySky()
    {
        Fly();
        Photograph(OneBird);
        Image bird = Named("PhotoBird").GetComponent<Image>();
        int number = int.Parse(bird.sprite.name);
        string[] kinds = { "seagull", "pajaroto", "pajarito", "tucan" };
        Assert.Equal(Say(kinds[(number - 1) / 10] + ((number - 1) % 10 + 1)), Text("PhotoName"));
        Assert.Contains(bird.sprite.name, Run.getNamesPhotos());
        Assert.Equal(1, Run.goodPhoto);

        Photograph(birds => birds.SelectMany(a => birds.Select(b => (Host.ScreenPoint(a) + Host.ScreenPoint(b)) / 2))
            .Where(p => Hits(p).Length == 2).Cast<Vector3?>().FirstOrDefault());
        Assert.Equal(1, Run.doublePhoto);
        Assert.NotEqual(string.Empty, Text("Photo1Name"));
        Assert.NotEqual(string.Empty, Text("Photo2Name"));
        Assert.Null(Named("Photo"));

        Vector3 sky = new Vector3(Screen.width / 2, 20, 0);
        Photograph(birds => Birds().Count > 0 && Hits(sky).Length == 0 ? sky : (Vector3?)null);
        Assert.Null(Named("Photo"));
        Assert.Null(Named("Photo1"));
        Assert.Equal("world" + (int)Run.world + "_1", Named("Polaroid").GetComponent<Image>().sprite.name);
        Assert.Equal(1, Run.goodPhoto);
        Assert.Equal(1, Run.doublePhoto);
        Round();
    }

    [Fact]
    public void TheBurnerLiftsTheBalloonOnceBeforeTheLanding()
    {
        Fly(burner: 1);
        Run.weightUpgrade = 2;
        Until(() => Y("Balloon") < 0.01f);
        Do("wait 1.5");
        Assert.Equal(8, Y("Balloon"), 1);
        Assert.Equal("WT_POCOYOWORLD", Engine.CurrentScene);
        Until(() => Engine.CurrentScene == "SN_RECOUNT");
        Assert.Single(Log, "Sound: TS_LANDING_BALLOON");
        Assert.Contains("Sound: TS_FLAG_SEA3", Log);
    }

    /// <summary>
    /// With speed and weight upgrades the first world's distance is reached before the landing:
    /// the balloon flies off, the islands go on from where it was, and land with the whale.
    /// </summary>
    [Fact]
    public void AWorldsEndLeadsToTheNextWorldWhichGoesOn()
    {
        Fly(velocity: 3, weight: 3);
        Until(() => Engine.CurrentScene == "SN_TRANSITION", 90);
        Assert.Equal(WorldType.WT_ISLANDS, Run.world);
        Assert.True(Run.distance >= 900);
        Until(() => Engine.CurrentScene == "WT_ISLANDS", 10);
        Do("wait 0.1");
        Assert.Equal(Run.cameraPosition, Camera.main.transform.position);
        Assert.Equal(Run.balloonPosition, Named("Balloon").transform.position);
        Assert.True(int.Parse(Text("Distance")) >= Run.distance);
        Until(() => Engine.CurrentScene == "SN_RECOUNT", 60);
        Assert.Single(Log, "Sound: TS_ENTER_BALLOON");
        Assert.Contains("Sound: TS_WHALE", Log);
    }

    [Fact]
    public void BackPausesUnderThePopupYesResumesAndNoGoesToTheWorkshop()
    {
        Fly();
        Round();
        Do("click Back", "wait 0.6");
        Assert.Contains("popup BackPopup open", Host.Show());
        string distance = Text("Distance");
        float y = Y("Balloon");
        Do("wait 1");
        Assert.Equal(distance, Text("Distance"));
        Assert.Equal(y, Y("Balloon"));
        Do("click Yes", "wait 1");
        Assert.True(Y("Balloon") < y);
        Assert.NotEqual(distance, Text("Distance"));
        Assert.True(Menu.isSubstractShowing());
        // In a photo round a tap under the popup takes no photo.
        AnswerRight();
        Until(() => Birds().Count > 0);
        Do("key Escape", "wait 0.6");
        Tap(new Vector3(Screen.width / 2, 20, 0));
        Assert.DoesNotContain("Sound: TS_PHOTO_FAIL", Log);
        Do("click No");
        Assert.Equal("SN_WORKSHOP", Engine.CurrentScene);
    }
}
