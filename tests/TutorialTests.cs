/*
 * The guided tutorial (STutorial): its steps from the main menu through a flight, the recount and
 * the workshop back to the main menu, and the masking boxes around a step's target.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the tutorial by its visible text, matched against the translated string of each
/// step's key.
/// </summary>
public class TutorialTests : FlightTest
{
    // Each step's text, then what the player does there.
    static readonly string[,] m_Steps = {
        { "start1", "click Next" }, { "start2", "click Next" }, { "substract1", "click Next" },
        { "substract2", "tap Sack2" }, { "substract3", "tap Sack4" }, { "substract4", "tap Sack5" },
        { "substract5", "click Next" }, { "substract6", "click Next" }, { "substract7", "click Next" },
        { "photo1", "click Next" }, { "photo2", "tap Seagull" }, { "photo3", "click Next" }, { "photo4", "click Next" },
        { "recount1", "click Next" }, { "recount2", "click Next" }, { "recount3", "click Workshop" },
        { "workshop1", "click Next" }, { "workshop2", "click Next" }, { "workshop3", "toggle MapTab on" },
        { "map1", "click Next" }, { "map2", "click BirdPicture" }, { "map3", "click PhotoBack" },
        { "map4", "click Next" }, { "map5", "click Next" }, { "map6", "click Next" } };

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheTutorialLeadsThroughEveryStepAndSavesItsFlag(bool replay)
    {
        // For a replay, the saved profile marks the tutorial as done, so the boot opens the normal
        // menu and the tutorial has to be started from Options.
        if (replay)
        {
            SGamePackageSave.GetInstance().tutorial = true;
            SSaveLoad.save();
        }
        Start();
        Do("wait 0.1");
        if (replay)
            Do("click Options", "wait 0.6", "click Tutorial");
        else
        {
            Assert.Equal(Say("playtutorial"), Text("TutorialText"));
            Do("click Play");
        }
        // Each step waits, up to 120 by Until's limit, until the tutorial shows that step's text,
        // and only then acts, so a step that never comes fails on timeout.
        for (int i = 0; i < m_Steps.GetLength(0); i++)
        {
            string key = m_Steps[i, 0];
            Until(() => Named("TutorialText")?.GetComponent<UnityEngine.UI.Text>().text == Say(key), 120);
            if (key == "substract1")
            {
                // Worked trace of the actions that follow: Sack2, Sack4 and Sack5 hold 4, 2 and 3,
                // so 9 - 4 = 5, 5 - 2 = 3 and 3 - 3 = 0 clear the target exactly.
                Assert.Equal(new[] { 5, 4, 8, 2, 3 }, Values());
                Assert.Equal(Say("erase") + " 9 " + Say("kilos"), Text("Target"));
            }
            if (key == "photo3")
                Assert.Equal(Say("seagull1"), Text("PhotoName"));
            // The wait before each action lets the step's buttons become touchable.
            Do("wait 0.6", m_Steps[i, 1]);
        }
        Do("wait 0.1");
        Assert.Equal("SN_MAINSCREEN", Engine.CurrentScene);
        // At the end of the tutorial Run.tutorial is back to 0.
        Assert.Equal(0, Run.tutorial);
        // The profile in memory is replaced by an empty one before loading, so the flag and bird
        // "1" checked next must come from the stored profile.
        SGamePackageSave.GetInstance().setSave(new SGamePackageSave());
        SSaveLoad.load();
        Assert.True(SGamePackageSave.GetInstance().tutorial);
        Assert.Contains("1", SGamePackageSave.GetInstance().getBirds());
    }

    /// <summary>
    /// The four boxes mask the whole screen but the step's target: here the workshop's map tab,
    /// above the screen's centre, at the step the recount hands over.
    /// </summary>
    [Fact]
    public void TheBoxesMaskEverythingButTheTarget()
    {
        Start();
        Do("wait 0.1");
        // The tutorial is entered directly at the recount's last step, and two Next presses in the
        // workshop bring it to TS_WORKSHOP3.
        Run.tutorial = 1;
        Run.tutorialStep = (int)TutorialStep.TS_MENURECOUNT3;
        SScenesManager.GetInstance().PushScene(SceneNames.SN_WORKSHOP);
        Do("wait 0.1", "click Next", "click Next");
        STutorial tutorial = Find<STutorial>();
        Assert.Equal(TutorialStep.TS_WORKSHOP3, tutorial.getStep());
        RectTransform target = Named("MapTab").GetComponent<RectTransform>();
        Rect hole = Area(target);
        GameObject[] boxes = { tutorial.m_BoxLeft, tutorial.m_BoxUp, tutorial.m_BoxRight, tutorial.m_BoxDown };
        Rect[] masks = boxes.Where(b => b.activeSelf).Select(b => b.GetComponent<RectTransform>())
            .Select(Area).ToArray();
        // A grid every 10 units, starting 5 in from the screen's corner, covers the whole screen.
        for (float x = 5 - Screen.width / 2; x < Screen.width / 2; x += 10)
            for (float y = 5 - Screen.height / 2; y < Screen.height / 2; y += 10)
            {
                Vector2 p = new Vector2(x, y);
                // Each point must be either in the hole or under a box, never both and never
                // neither; the message says which case failed.
                Assert.True(hole.Contains(p) != masks.Any(m => m.Contains(p)), "point " + p + (hole.Contains(p) ? " masked" : " open"));
            }
    }

    /// <summary>
    /// Assumes a centred pivot: a 300 x 120 rect at (0, -60) becomes x -150, y -120, width 300,
    /// height 120.
    /// </summary>
    static Rect Area(RectTransform r)
    {
        return new Rect(r.localPosition.x - r.sizeDelta.x / 2, r.localPosition.y - r.sizeDelta.y / 2, r.sizeDelta.x, r.sizeDelta.y);
    }
}
