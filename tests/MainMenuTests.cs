/*
 * Jobs 1-7 of shared/JOBS.md: boot and the main menu (the guided tutorial's own steps are tested
 * elsewhere).
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Looks up the objects a player sees, by name.</summary>
static class Seen
{
    /// <summary>
    /// Enumerable.First throws when no object has the name, so a missing object fails the test
    /// instead of giving null; when several objects share a name, the earliest in Engine.Objects is
    /// used.
    /// </summary>
    public static GameObject Named(string name)
    {
        return Engine.Objects.First(o => o.name == name);
    }

    /// <summary>
    /// Reads the UI Text component of the named object, so the object must carry one for the read
    /// to succeed.
    /// </summary>
    public static string Text(string name)
    {
        return Named(name).GetComponent<Text>().text;
    }

    /// <summary>
    /// Searches the text Host.Show() returns for the phrase "popup &lt;name&gt; open"; because "
    /// open" follows the name, a shorter name that only begins another popup's name does not match.
    /// </summary>
    public static bool PopupOpen(string popup)
    {
        return Host.Show().Contains("popup " + popup + " open");
    }
}

public class MainMenuTests : GameTest
{
    [Fact]
    public void Boot_LoadsProfileStartsServicesAndOpensMainMenu()
    {
        // The profile is saved with 321 coins, then replaced in memory by an empty one, so a
        // balance of 321 after Start can only come from the boot reading the stored profile.
        SaveProfile(321);
        SGamePackageSave.GetInstance().setSave(new SGamePackageSave());
        Start();
        // The boot needs this short wait to reach the main screen before the scene and the log are
        // checked.
        Do("wait 0.2");
        Assert.Equal("SN_MAINSCREEN", Engine.CurrentScene);
        Assert.Equal(321, SGamePackageSave.GetInstance().money);
        Assert.Contains("Native: analytics would start here", Log);
        Assert.Contains("OneSignal: registered for push notifications", Log);
        Assert.Contains("Sound: TS_WORLD", Log);
    }

    [Fact]
    public void Play_SlidesButtonsOffAndOpensWorkshop()
    {
        // A saved profile past the tutorial, so the main menu opens with the tutorial overlay
        // inactive.
        SaveProfile();
        Start();
        Do("wait 0.2");
        Assert.False(Find<SMainScreen>().m_Tutorial.activeSelf);
        // The button's x is taken before the click and compared straight after it, before any
        // wait, so the slide to the right is seen while the menu is still open.
        float x = Seen.Named("Play").transform.position.x;
        Do("click Play");
        Assert.True(Seen.Named("Play").transform.position.x > x);
        Do("wait 0.1");
        Assert.Equal("SN_WORKSHOP", Engine.CurrentScene);
    }

    [Fact]
    public void FirstPlay_TutorialLeavesOnlyPlayThenLeadsToFlight()
    {
        // No profile is saved first, so the boot finds no finished tutorial and stops at its first
        // step on the main menu.
        Start();
        Do("wait 0.2");
        STutorial tutorial = Find<STutorial>();
        Assert.Equal(TutorialStep.TS_PLAYGAME, tutorial.getStep());
        Assert.Equal("¡Toca Jugar para empezar la aventura!", Seen.Text("TutorialText"));
        // The boxes mask all around Play (300 x 120 at 0, -60 on a 1280 x 720 screen).
        Assert.True(tutorial.m_BoxRight.activeSelf && tutorial.m_BoxDown.activeSelf);
        // Worked numbers: the screen runs from -640 to 640 and Play's left edge is at -150, so the
        // left box is 490 wide and centred at (-640 + -150) / 2 = -395; Play's top is at 0 and the
        // screen's top at 360, so the upper box is 300 wide, 360 high and centred at y 180.
        Assert.Equal(new Vector2(490, 720), tutorial.m_BoxLeft.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(new Vector3(-395, 0, 0), tutorial.m_BoxLeft.transform.localPosition);
        Assert.Equal(new Vector2(300, 360), tutorial.m_BoxUp.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(new Vector3(0, 180, 0), tutorial.m_BoxUp.transform.localPosition);
        // Host.Command returns its refusal text when the masking boxes cover the button.
        Assert.Equal("no button Options can be pressed", Host.Command("click Options"));
        // In the tutorial, Play goes through the transition into the first world, not to the
        // workshop as it does for a finished profile.
        Do("click Play", "wait 0.1");
        Assert.Equal("SN_TRANSITION", Engine.CurrentScene);
        Do("wait 3");
        Assert.Equal("WT_POCOYOWORLD", Engine.CurrentScene);
    }

    [Fact]
    public void OptionsAndLanguage_OpenCloseAndTranslate()
    {
        SaveProfile();
        Start();
        // The one-second wait lets the popup fade in; a press made before it becomes touchable is
        // ignored.
        Do("wait 0.2", "click Options", "wait 1");
        Assert.True(Seen.PopupOpen("OptionsPopup"));
        Do("click Close", "wait 0.1");
        Assert.False(Seen.PopupOpen("OptionsPopup"));
        // Before the language change the label is in Spanish, the default language.
        Assert.Equal("Jugar", Seen.Text("PlayLabel"));
        Do("click Language", "wait 1", "click English", "click Close", "wait 0.1");
        Assert.False(Seen.PopupOpen("LanguagePopup"));
        SMainScreen screen = Find<SMainScreen>();
        Assert.True(screen.m_LogoEnglish.gameObject.activeSelf);
        Assert.False(screen.m_LogoSpanish.gameObject.activeSelf);
        // The language button swaps both its normal and its pressed sprite to the English ones.
        Assert.Equal("en", screen.m_BtnLanguage.GetComponent<Image>().sprite.name);
        Assert.Equal("en_tapped", screen.m_BtnLanguage.GetComponent<Button>().spriteState.pressedSprite.name);
        Assert.Equal("Play", Seen.Text("PlayLabel"));
        Assert.Equal("Close", Seen.Text("CloseLabel"));
        // Language 1 is English, and Saved() reads the stored profile, so this checks the choice
        // was saved and not only shown.
        Assert.Equal(1, Saved().language);
    }

    [Fact]
    public void LinksAndApps_OpenTheirAddresses()
    {
        SaveProfile();
        Start();
        Do("wait 0.2", "click Apps", "click Options", "wait 1",
            "click Terms", "click Privacy", "click Facebook", "click Twitter", "click MoreApps");
        // Assert.Equal compares sequences in order, so the expected list must follow the order of
        // the clicks above.
        Assert.Equal(new[] {
            "OpenURL: https://play.google.com/store/apps/developer?id=Example+Studio",
            "OpenURL: http://www.kidsapps.example/en/term-use",
            "OpenURL: http://www.kidsapps.example/en/privacy-policy",
            "OpenURL: https://www.facebook.com/example-apps-000000000000000",
            "OpenURL: https://twitter.com/example_apps",
            "OpenURL: http://www.kidsapps.example/apps" }, Log.Where(l => l.StartsWith("OpenURL")));
    }

    [Fact]
    public void Tutorial_ReplaysFromFirstStepInTutorialFlightWithExit()
    {
        SaveProfile();
        Start();
        // The long wait covers the way from the Options popup into the tutorial scene.
        Do("wait 0.2", "click Options", "wait 1", "click Tutorial", "wait 10");
        Assert.Equal("SN_TUTORIAL", Engine.CurrentScene);
        Assert.Equal(2, SPermanentGameVariables.GetInstance().tutorial);
        Assert.Equal(TutorialStep.TS_START1, Find<STutorial>().getStep());
        // The replay starts at TS_START1 rather than at TS_PLAYGAME on the menu, and it offers an
        // Exit that returns straight to the main menu.
        Assert.True(Find<STutorial>().m_Exit.activeSelf);
        Do("click Exit");
        Assert.Equal("SN_MAINSCREEN", Engine.CurrentScene);
    }

    [Fact]
    public void Reset_EmptiesAndSavesProfile()
    {
        SaveProfile(500, velocity: 2, camera: 1, record: 900, birds: "4");
        Start();
        Do("wait 0.2", "click Options", "wait 1", "click Reset");
        SGamePackageSave save = Saved();
        // All four counters are compared in one array, so a single assertion shows every field
        // back at 0.
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { save.money, save.record, save.velocity, save.camera });
        Assert.Empty(save.getBirds());
        Assert.False(save.tutorial);
    }

    [Fact]
    public void Escape_Quits()
    {
        SaveProfile();
        Start();
        // On the main menu, Escape asks the engine to quit rather than change scene.
        Do("wait 0.2", "key Escape");
        Assert.True(Engine.QuitRequested);
    }
}
