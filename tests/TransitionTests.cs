/*
 * Job 15 of shared/JOBS.md: the transition into a world.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TransitionTests : GameTest
{
    [Fact]
    public void Transition_ShowsWorldLoadsItFadesAndSwitches()
    {
        Start();
        Do("wait 0.2");
        // As the end of a world does: the next world is set, then the transition opens.
        SPermanentGameVariables.GetInstance().world = WorldType.WT_DESERT;
        // The scene is pushed only after the world is set, because the transition reads the next
        // world when it opens.
        SScenesManager.GetInstance().PushScene(SceneNames.SN_TRANSITION);
        Do("wait 0.1");
        STransitionScene scene = Find<STransitionScene>();
        Assert.Equal("landscape3", scene.m_Landscape.GetComponent<Image>().sprite.name);
        Assert.Equal("bar3", scene.m_Bar.GetComponent<Image>().sprite.name);
        Assert.Equal("background3", scene.m_Background.GetComponent<Image>().sprite.name);
        Assert.Equal("El Desierto", Seen.Text("WorldName"));
        Assert.Contains("music TS_DESERT", Host.Show());
        // A Unity asynchronous load reports 0.9 when it is loaded but not yet activated, so the
        // world is ready while the transition still shows.
        Assert.True(SScenesManager.GetInstance().getAsyncProgress() >= 0.9f);
        // After 2.2 seconds the transition is still on screen, with the landscape slid to x 300
        // and the fade under way.
        Do("wait 2.2");
        Assert.Equal("SN_TRANSITION", Engine.CurrentScene);
        Assert.Equal(300f, scene.m_Landscape.transform.localPosition.x, 1);
        Assert.True(scene.m_FadeTo.GetComponent<Image>().color.a > 0.2f);
        // Half a second more and the loaded world is activated.
        Do("wait 0.5");
        Assert.Equal("WT_DESERT", Engine.CurrentScene);
    }
}
