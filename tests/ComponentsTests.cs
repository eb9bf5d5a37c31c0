/*
 * Jobs 25-28 of shared/JOBS.md: the components of the example scene "Components".
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentsTests : GameTest
{
    /// <summary>
    /// Boots into the Components scene and lets a tenth of a second run before anything is checked.
    /// </summary>
    void Open()
    {
        Start("Components");
        Do("wait 0.1");
    }

    /// <summary>
    /// Pairs for balloons 1 to 3 give world x, then local x scale, each checked to 2 decimals;
    /// (-2.5, 0, 0, 1, 2.5, 0) puts balloon 2 in the middle at full size and the other two aside at
    /// scale 0.
    /// </summary>
    static void AssertPlaces(params float[] xScale)
    {
        for (int i = 0; i < 3; i++)
        {
            Transform balloon = Seen.Named("CarouselBalloon" + (i + 1)).transform;
            Assert.Equal(xScale[2 * i], balloon.position.x, 2);
            Assert.Equal(xScale[2 * i + 1], balloon.localScale.x, 2);
        }
    }

    [Fact]
    public void Carousel_LeftAndRightSlideOnePlace()
    {
        Open();
        AssertPlaces(-2.5f, 0, 0, 1, 2.5f, 0);
        Do("click Right", "wait 1");
        // After Right, balloon 1 holds the middle, and both others wait at x 2.5 scaled to 0.
        AssertPlaces(0, 1, 2.5f, 0, 2.5f, 0);
        Do("click Left", "wait 1", "click Left", "wait 1");
        // Two Lefts bring balloon 3 to the middle, with balloons 1 and 2 at x -2.5.
        AssertPlaces(-2.5f, 0, -2.5f, 0, 0, 1);
    }

    [Fact]
    public void MoveCamera_FollowsBezierToItsLastPoint()
    {
        Open();
        Transform camera = Camera.main.transform;
        Do("click MoveCamera", "wait 1");
        // Gliding toward its target at 2 units a second, turning toward the view point.
        Assert.InRange((new Vector3(0, 0, -10) - camera.position).magnitude, 1.9f, 2.1f);
        Do("wait 20");
        // The curve's last sample (t = 0.9) of (0,0,-10), (-5,5,-12), (5,8,-14), (0,4,-16).
        Vector3 last = new Vector3(1.08f, 4.995f, -15.4f);
        Assert.True((last - camera.position).magnitude < 0.01f, camera.position.ToString());
        // Another second must not move the camera, because the run stops at the last sample.
        Do("wait 1");
        Assert.True((last - camera.position).magnitude < 0.01f, camera.position.ToString());
        // A second click runs the curve again from its start.
        Do("click MoveCamera", "wait 21");
        Assert.True((last - camera.position).magnitude < 0.01f, camera.position.ToString());
    }

    /// <summary>Five samples: the run ends on the fifth (t = 0.8).</summary>
    [Fact]
    public void MoveCamera_StopsAtTheLastOfFewerPoints()
    {
        Open();
        // Set before the click; at t = 0.8 the weights 0.008, 0.096, 0.384 and 0.512 give (1.44,
        // 5.6, -14.8).
        Find<MoveCamera>().m_IterationsLerp = 5;
        Do("click MoveCamera", "wait 12");
        Transform camera = Camera.main.transform;
        Assert.True((new Vector3(1.44f, 5.6f, -14.8f) - camera.position).magnitude < 0.01f, camera.position.ToString());
    }

    [Fact]
    public void Drag_FollowsRangeAndSnapsToNearerEnd()
    {
        Open();
        Transform handle = Seen.Named("SliderHandle").transform;
        // The ends lie at x 490 and 790, with the midpoint at 640, so a drop at 700 snaps right
        // and one at 600 snaps left.
        Do("drag SliderHandle 700");
        Assert.Equal(790f, handle.position.x);
        Do("drag SliderHandle 600");
        Assert.Equal(490f, handle.position.x);
    }

    [Fact]
    public void ItweenEasy_MovesSpheresWithEaseFamilyAndLoop()
    {
        Open();
        Transform[] spheres = Engine.Objects.Where(o => o.name == "Sphere").Select(o => o.transform).ToArray();
        Assert.Equal(3, spheres.Length);
        Do("wait 1.4");
        // Halfway through bounce in, out and in-out: in lags, in-out is midway, out leads.
        Assert.True(spheres[0].position.x < -10 && spheres[1].position.x > 10);
        Assert.InRange(spheres[2].position.x, -5, 5);
        Do("wait 1.5");
        Assert.All(spheres, s => Assert.InRange(s.position.x, 24, 25.01f));
        Do("wait 3");
        Assert.All(spheres, s => Assert.InRange(s.position.x, -25.01f, -24));
    }

    [Fact]
    public void ItweenEasy_PunchPreviewUsesPunch()
    {
        Start("Components");
        // Set between Start and the first wait, so the scene comes up with punch already chosen.
        Find<SItweenEasy>().m_EaseType = SItweenEasy.EaseType.ET_PUNCH;
        Do("wait 0.1");
        Assert.Single(Engine.Objects, o => o.name == "Sphere");
        Assert.Contains("Ease Type punch", Log);
    }
}
