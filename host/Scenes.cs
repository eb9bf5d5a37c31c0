/*
 * The game's scenes, built in code as Unity would load them: each builder makes just the objects,
 * components, field values and button wiring that the scripts look up or that a player presses.
 * Menu canvases stand in front of their camera (screen space - camera, as the tutorial's boxes are
 * placed through WorldToViewportPoint); a flight's canvas is in pixels (overlay), as SPlayGame
 * compares the back button's position with the touch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds every scene's objects in code when the engine loads that scene. The builders share the
/// prefab cache and the W and H screen size. RegisterAll has to run before any
/// SceneManager.LoadScene; Host.Start calls it right after Engine.Reset.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// W and H read Screen.width and Screen.height on each use, so a scene built after a size
    /// change lays out with the new size. Offsets such as -W / 2 + 100 measure from the canvas
    /// centre, because every child sits at a local position under a centred canvas.
    /// </summary>
    static float W { get { return Screen.width; } }
    static float H { get { return Screen.height; } }
    /// <summary>
    /// Lookups test a cached entry against null, so a prefab that compares null is made again
    /// instead of being handed back.
    /// </summary>
    static Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();

    public static void RegisterAll()
    {
        // Play puts the birds on layer 8. Naming that layer lets LayerMask.NameToLayer("birds") in
        // Host.Show recognise them.
        Engine.LayerNames[8] = "birds";
        Engine.RegisterScene("Intro", Intro);
        Engine.RegisterScene("SN_MAINSCREEN", MainScreen);
        Engine.RegisterScene("SN_WORKSHOP", Workshop);
        Engine.RegisterScene("SN_TRANSITION", Transition);
        Engine.RegisterScene("SN_RECOUNT", Recount);
        // The tutorial has no builder of its own; it loads world 0's flight.
        Engine.RegisterScene("SN_TUTORIAL", () => Play(0));
        // Worlds 0 to 4 are registered under the name WorldType gives each value, and the same
        // index picks the flight's tile prefab keys.
        for (int w = 0; w < 5; w++)
        {
            // The index is copied first so each lambda captures its own value. Capturing w itself
            // would hand every world the loop's final value, 5.
            int world = w;
            Engine.RegisterScene(((WorldType)w).ToString(), () => Play(world));
        }
        Engine.RegisterScene("Components", Components);
    }

    /// <summary>
    /// Each object starts at local scale 1. A child of a scaled canvas therefore takes the canvas
    /// scale once and adds none of its own.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>
    /// The sizeDelta set here is what Host.Covered reads as a tutorial box's extent.
    /// </summary>
    static GameObject UI(string name, GameObject parent, float x, float y, float w, float h)
    {
        GameObject go = Obj(name, parent, x, y);
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        return go;
    }

    /// <summary>
    /// Returns the GameObject rather than the Image, so callers fetch the Image with GetComponent
    /// when they need it.
    /// </summary>
    static GameObject Img(string name, GameObject parent, float x, float y, float w, float h)
    {
        return UI(name, parent, x, y, w, h).AddComponent<Image>().gameObject;
    }

    // A Text; with a key (string.Empty for one set later), an STranslation that fills it.
    static Text Txt(string name, GameObject parent, float x, float y, string key = null)
    {
        // Every Text is 300 by 60, whatever it will hold.
        Text text = UI(name, parent, x, y, 300, 60).AddComponent<Text>();
        if (key != null)
            text.gameObject.AddComponent<STranslation>().m_NameProperty = key;
        return text;
    }

    /// <summary>
    /// The click action may be null when a listener is added afterwards, as for the shop packs, or
    /// never, as for the sacks. A key adds a child named name + "Label", and Host.Show joins that
    /// child's text into the button's description.
    /// </summary>
    static Button Btn(string name, GameObject parent, float x, float y, UnityAction click, string key = null, float w = 200, float h = 80)
    {
        Button button = Img(name, parent, x, y, w, h).AddComponent<Button>();
        if (click != null)
            button.onClick.AddListener(click);
        if (key != null)
            Txt(name + "Label", button.gameObject, 0, 0, key);
        return button;
    }

    /// <summary>
    /// Names run from prefix0 to prefix(count - 1); Sprites("bar", 5) gives bar0 through bar4.
    /// </summary>
    static Sprite[] Sprites(string prefix, int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite(prefix + i)).ToArray();
    }

    /// <summary>
    /// The camera stands 10 units behind the z = 0 plane. The MainCamera tag is how Camera.main
    /// finds it in Host.ScreenPoint.
    /// </summary>
    static Camera MainCamera(float x = 0, float y = 0)
    {
        GameObject camera = Obj("Main Camera", null, x, y, -10);
        camera.tag = "MainCamera";
        return camera.AddComponent<Camera>();
    }

    // The main camera and a canvas: in pixels (overlay), or 10 units before the camera, filling its view.
    static GameObject Canvas(bool overlay, float cameraX = 0, float cameraY = 0)
    {
        // Making the camera is a side effect of this line. At distance 10 the visible height is
        // 2·10·tan(fov/2), and dividing by H makes H canvas units fill it. With a 60° field of
        // view that height is about 11.55 units; with H = 1080 the scale is about 0.0107.
        float scale = 2 * 10 * Mathf.Tan(MainCamera(cameraX, cameraY).fieldOfView * Mathf.Deg2Rad / 2) / H;
        GameObject canvas = UI("Canvas", null, 0, 0, W, H);
        canvas.AddComponent<Canvas>();
        // An overlay canvas stays at scale 1 and is centred at (W/2, H/2). A child's world
        // position is then its screen pixel, which Host.ScreenPoint returns without using the
        // camera.
        if (overlay)
            canvas.transform.position = new Vector3(W / 2, H / 2, 0);
        else
            canvas.transform.localScale = Vector3.one * scale;
        return canvas;
    }

    // A prefab made once (until the engine is reset); with resource, Resources.Load finds it by its key.
    static GameObject Prefab(string key, Func<GameObject> make, bool resource = false)
    {
        GameObject prefab;
        if (!m_Prefabs.TryGetValue(key, out prefab) || prefab == null)
        {
            // make() runs only when the key is missing or its prefab is gone. What gets cached is
            // the object Engine.MakePrefab returns, not the one make() built.
            m_Prefabs[key] = prefab = Engine.MakePrefab(make());
            // Registration happens only when the prefab is built, so a later call that finds the
            // cached entry does not register it again.
            if (resource)
                Engine.RegisterResource(key, prefab);
        }
        return prefab;
    }

    // SPopups: a fade image and a popup with its message and buttons ("Yes" answers 1, the others 0).
    static SPopups Popup(GameObject canvas, string name, string key, params string[] buttons)
    {
        // The fade and the box are children of one full-screen root. Host.Covered exempts whatever
        // lies under that root, so the popup's own buttons stay pressable while its fade is
        // visible.
        GameObject root = UI(name, canvas, 0, 0, W, H);
        SPopups popup = root.AddComponent<SPopups>();
        popup.m_ImgFade = Img(name + "Fade", root, 0, 0, W, H);
        popup.m_Popup = Img(name + "Box", root, 0, 0, 700, 450);
        Txt(name + "Message", popup.m_Popup, 0, 120, key);
        for (int i = 0; i < buttons.Length; i++)
        {
            int answer = buttons[i] == "Yes" ? 1 : 0;
            // Buttons are spaced 240 apart around the centre: with two, i - 0.5 gives x = -120 and
            // 120; a single button sits at 0. The label key is the lower-cased name, for example
            // "yes". Each lambda captures its own answer.
            Btn(buttons[i], popup.m_Popup, (i - (buttons.Length - 1) / 2f) * 240, -150, () => popup.exitPopup(answer), buttons[i].ToLower());
        }
        return popup;
    }

    // The tutorial overlay: four boxes, the text in its bubble, exit and next; the parts start hidden.
    static GameObject Tutorial(GameObject canvas, bool active)
    {
        // The boxes start at 0 by 0. Host.Covered's half-size test can never pass at zero size, so
        // a box masks nothing until its RectTransform is resized.
        GameObject root = UI("Tutorial", canvas, 0, 0, W, H);
        STutorial tutorial = root.AddComponent<STutorial>();
        // Each assignment both sets the STutorial field and adds the object to parts, so the
        // hiding loop covers every field.
        GameObject[] parts = {
            tutorial.m_BoxLeft = Img("BoxLeft", root, 0, 0, 0, 0), tutorial.m_BoxUp = Img("BoxUp", root, 0, 0, 0, 0),
            tutorial.m_BoxRight = Img("BoxRight", root, 0, 0, 0, 0), tutorial.m_BoxDown = Img("BoxDown", root, 0, 0, 0, 0),
            tutorial.m_Text = Img("TutorialBubble", root, 0, 220, 800, 160),
            tutorial.m_Exit = Btn("Exit", root, -W / 2 + 100, H / 2 - 60, tutorial.exit, "exit").gameObject,
            tutorial.m_NextStepTouchable = Btn("Next", root, W / 2 - 120, -H / 2 + 60, tutorial.btnNextStep).gameObject };
        // The empty key gives the bubble's text an STranslation whose key is set at runtime.
        Txt("TutorialText", tutorial.m_Text, 0, 0, string.Empty);
        foreach (GameObject part in parts)
            part.SetActive(false);
        // A flight starts with the overlay active. The menus start with it inactive and leave it
        // to their scripts to switch on. In either case every part starts hidden.
        root.SetActive(active);
        return root;
    }

    // The photo menu: polaroid and photo; in a flight also flash, double photos, particles and the birds.
    static SMenuPhotoGame PhotoMenu(GameObject canvas, bool flight)
    {
        GameObject root = UI("PhotoMenu", canvas, 0, 0, 600, 500);
        SMenuPhotoGame menu = root.AddComponent<SMenuPhotoGame>();
        menu.m_Polaroid = Img("Polaroid", root, 0, 0, 600, 500);
        menu.m_Photo = PhotoSlot("Photo", menu.m_Polaroid, 0);
        // Five worlds with two sprites each, named world0_0, world0_1 and so on up to world4_1.
        Sprite[][] worlds = Enumerable.Range(0, 5).Select(w => Sprites("world" + w + "_", 2)).ToArray();
        menu.m_SpritePocoyoWorld = worlds[0];
        menu.m_SpriteIslands = worlds[1];
        menu.m_SpriteForest = worlds[2];
        menu.m_SpriteDesert = worlds[3];
        menu.m_SpriteSnow = worlds[4];
        // The workshop's menu returns here, so the flash, the double photos, the particles and the
        // bird sprites are left unset there.
        if (!flight)
            return menu;
        menu.m_Background = Img("Flash", root, 0, 0, W, H).GetComponent<Image>();
        // Moved to first sibling so the full-screen flash draws behind the polaroid.
        menu.m_Background.transform.SetAsFirstSibling();
        menu.m_DoublePhoto1 = PhotoSlot("Photo1", menu.m_Polaroid, -140);
        menu.m_DoublePhoto2 = PhotoSlot("Photo2", menu.m_Polaroid, 140);
        menu.m_ParticleStarsRarity1 = Obj("StarsRarity1", root).AddComponent<ParticleSystem>();
        menu.m_ParticleStarsRarity2 = Obj("StarsRarity2", root).AddComponent<ParticleSystem>();
        // Each bird type loads ten numbered sprites by path, from first to first + 9. The seagull
        // takes 1 to 10, then 11 to 20, 21 to 30 and 31 to 40.
        Func<int, Sprite[]> birds = first => Enumerable.Range(first, 10).Select(i => Resources.Load<Sprite>("images/PlayGame/Pajaros/" + i)).ToArray();
        menu.m_SpriteSeagull = birds(1);
        menu.m_SpritePajaroto = birds(11);
        menu.m_SpritePajarito = birds(21);
        menu.m_SpriteTucan = birds(31);
        return menu;
    }

    static GameObject PhotoSlot(string name, GameObject polaroid, float x)
    {
        GameObject slot = UI(name, polaroid, x, 30, 260, 300);
        Img(name + "Bird", slot, 0, 20, 240, 240);
        Txt(name + "Name", slot, 0, -130, string.Empty);
        return slot;
    }

    static SMapRotate Map(GameObject parent, float x)
    {
        GameObject root = UI("MapRotate", parent, x, 0, 400, 400);
        SMapRotate map = root.AddComponent<SMapRotate>();
        map.m_Map = Img("Map", root, 0, 0, 400, 400);
        map.m_Clouds = Img("Clouds", root, 0, 0, 400, 400);
        map.m_Points = Img("Point", root, 0, 180, 10, 10);
        // The point's image starts disabled, so it does not draw until a script enables it.
        map.m_Points.GetComponent<Image>().enabled = false;
        map.m_SpeedMap = 30f;
        return map;
    }

    // SIntro, and the game's tuning (SLevelData keeps itself across loads).
    static void Intro()
    {
        MainCamera();
        Obj("Intro").AddComponent<SIntro>();
        SLevelData data = Obj("LevelData").AddComponent<SLevelData>();
        // Three coin prices, 100, 250 and 500, for the power-up purchases.
        data.m_PowerUpCoins = new[] { 100, 250, 500 };
        data.m_ValuesPowerup = new SLevelData.ImproveValues { velocity = 1, weight = 10, burner = 8, camera = 10 };
        data.m_GoodPhotoMoney = 10;
        data.m_BadPhotoMoney = 2;
        data.m_DoublePhotoMoney = 25;
        data.m_SubstractMoney = 5;
        data.m_DistanceMoneyDivision = 10;
        // Zip pairs each price with a coin amount in order: 0.99 gives 500, and 9.99 gives 10000.
        data.m_IAPElements = new[] { 0.99f, 1.99f, 4.99f, 9.99f }.Zip(new[] { 500, 1000, 3000, 10000 },
            (money, coins) => new SLevelData.IAPMoney { money = money, coins = coins }).ToArray();
        int[][] slots = { new[] { 0, 1 }, new[] { 0, 1, 2 }, new[] { 0, 1, 2 }, new[] { 0, 1, 2, 3 }, new[] { 0, 1, 2, 3 } };
        int[] lowest = { 5, 6, 8, 10, 12 }, highest = { 10, 13, 16, 20, 25 };
        // One entry per world. World w gets the bird types slots[w] and the pair (lowest[w],
        // highest[w]): world 0 has types 0 and 1 with 5 and 10, world 4 has types 0 to 3 with 12
        // and 25.
        data.m_LevelData = slots.Select((s, w) => new SLevelData.levelData { typeBirds = s, numberSubstract = new Vector2(lowest[w], highest[w]) }).ToArray();
        // Four creation windows, each 1.5 s long: 0 to 1.5, 1 to 2.5, 2 to 3.5 and 3 to 4.5.
        data.m_BirdsCreate = new[] { 0f, 1f, 2f, 3f }.Select(f => new SLevelData.BirdCreate { FirsSec = f, SecondSec = f + 1.5f }).ToArray();
        // The percentages add up to 100 (70 + 25 + 5). The asset indices 0 to 9 are split among
        // the three without overlap.
        data.m_BirdsImage = new[] {
            new SLevelData.BirdImage { percentage = 70, velocity = 1f, asset = new[] { 0, 1, 2, 3, 4, 5 } },
            new SLevelData.BirdImage { percentage = 25, velocity = 0.8f, asset = new[] { 6, 7, 8 } },
            new SLevelData.BirdImage { percentage = 5, velocity = 0.6f, asset = new[] { 9 } } };
    }

    static void MainScreen()
    {
        GameObject canvas = Canvas(false);
        SMainScreen screen = Obj("MainScreen").AddComponent<SMainScreen>();
        screen.m_Canvas = canvas.GetComponent<Canvas>();
        screen.m_LogoSpanish = Img("LogoSpanish", canvas, 0, 200, 600, 200).GetComponent<Image>();
        screen.m_LogoEnglish = Img("LogoEnglish", canvas, 0, 200, 600, 200).GetComponent<Image>();
        // A single listener calls buttonsDissapear and then play, so that order holds on every
        // press.
        screen.m_BtnPlay = Btn("Play", canvas, 0, -60, () => { screen.buttonsDissapear(); screen.play(); }, "play", 300, 120).gameObject;
        screen.m_BtnOptions = Btn("Options", canvas, -300, -250, screen.options, "options").gameObject;
        screen.m_BtnApps = Btn("Apps", canvas, 300, -250, screen.apps, "apps").gameObject;
        screen.m_BtnLanguage = Btn("Language", canvas, W / 2 - 100, H / 2 - 60, screen.language, null, 100, 100).gameObject;

        SPopups options = Popup(canvas, "OptionsPopup", "options", "Close");
        Btn("Tutorial", options.m_Popup, -120, 100, screen.tutorial, "tutorial");
        Btn("Reset", options.m_Popup, 120, 100, screen.resetGame, "reset");
        string[] links = { "Terms", "Privacy", null, "Facebook", "Twitter", "MoreApps" };   // 2 is Apps' own button
        for (int i = 0; i < links.Length; i++)
        {
            int link = i;
            if (links[i] != null)
                Btn(links[i], options.m_Popup, -336 + 112 * i, -20, () => screen.links(link), null, 100, 60);
        }
        // The popup root is stored rather than its box, so showing it shows the fade too.
        screen.m_PopupOptions = options.gameObject;

        SPopups languages = Popup(canvas, "LanguagePopup", "language", "Close");
        Btn("Spanish", languages.m_Popup, -120, 0, () => screen.selectLanguage(0));
        Btn("English", languages.m_Popup, 120, 0, () => screen.selectLanguage(1));
        screen.m_PopupLanguages = languages.gameObject;
        screen.m_Tutorial = Tutorial(canvas, false);
    }

    static GameObject Skill(GameObject panel, SWorkShop shop, string name, SSkillsGame.Skills kind)
    {
        // The skill's integer value sets its row, 120 apart going down from y = 300.
        GameObject go = Img(name, panel, -400, 300 - 120 * (int)kind, 300, 110);
        SSkillsGame skill = go.AddComponent<SSkillsGame>();
        skill.m_Skill = kind;
        // Sprite names come from the lower-cased skill name, for example speed0 to speed3.
        skill.m_ArrayImages = Sprites(name.ToLower(), 4);
        Img("Icon", go, -90, 0, 100, 100);
        Txt("Price", Img("PriceBox", go, 60, 0, 120, 50), 0, 0);
        // The listener hands the skill's own object to buyImprove, so one method serves all four
        // rows.
        go.AddComponent<Button>().onClick.AddListener(() => shop.buyImprove(go));
        return go;
    }

    static void Workshop()
    {
        GameObject canvas = Canvas(false);
        SWorkShop shop = Obj("WorkShop").AddComponent<SWorkShop>();
        shop.m_Canvas = canvas.GetComponent<Canvas>();
        shop.m_Money = Txt("Coins", canvas, 0, 320);

        // Three panels under the TogglePanel, shown and hidden through their CanvasGroups.
        GameObject panels = UI("Panels", canvas, 0, -30, W, 600);
        TogglePanel toggles = panels.AddComponent<TogglePanel>();
        string[] names = { "Workshop", "Map", "Shop" };
        GameObject[] panel = names.Select((n, i) =>
        {
            GameObject p = UI(n + "Panel", panels, 0, 0, W, 600);
            CanvasGroup group = p.AddComponent<CanvasGroup>();
            // Only the first panel starts visible and interactive. Host.Visible treats a
            // CanvasGroup at alpha 0 as hidden, so the other panels' buttons neither show nor
            // press until their tab switches on.
            group.alpha = i == 0 ? 1 : 0;
            group.interactable = group.blocksRaycasts = i == 0;
            return p;
        }).ToArray();
        toggles.workshopObject = panel[0];
        toggles.mapObject = panel[1];
        toggles.shopObject = panel[2];

        shop.m_SpeedSkill = Skill(panel[0], shop, "Speed", SSkillsGame.Skills.S_VELOCITY);
        shop.m_WeigthSkill = Skill(panel[0], shop, "Weight", SSkillsGame.Skills.S_WEIGHT);
        shop.m_BurnerSkill = Skill(panel[0], shop, "Burner", SSkillsGame.Skills.S_BURNER);
        shop.m_CameraSkill = Skill(panel[0], shop, "Camera", SSkillsGame.Skills.S_CAMERA);

        // The map panel holds the map and the album that the tutorial's map steps open.
        Map(panel[1], -300);
        GameObject view = UI("AlbumView", UI("Album", panel[1], 250, 0, 500, 500), 0, 0, 500, 500);
        // Under a ScrollRect, Host.Visible counts album pictures as visible even when they lie off
        // screen.
        view.AddComponent<ScrollRect>();
        shop.m_ContentBirdPictures = UI("AlbumContent", view, -200, 200, 400, 500);
        // The picture prefab is a button with no parent and no listener.
        shop.m_BirdPicture = Prefab("BirdPicture", () => Btn("BirdPicture", null, 0, 0, null).gameObject);

        // The shop: the store object comes before the four packs, so the prices are known when they wake.
        GameObject store = Obj("Store", panel[2]);
        Sdkbox.IAP iap = store.AddComponent<Sdkbox.IAP>();
        IAPCallbacks callbacks = store.AddComponent<IAPCallbacks>();
        IAProductCard card = store.AddComponent<IAProductCard>();
        string[] prices = { "0.99 €", "1.99 €", "4.99 €", "9.99 €" };
        card.m_ProductName = new[] { "coins500", "coins1000", "coins3000", "coins10000" };
        // The store's product list pairs each name with the price string at the same index.
        iap.products = card.m_ProductName.Select((n, i) => new Sdkbox.Product { name = n, price = prices[i] }).ToArray();
        for (int i = 0; i < 4; i++)
        {
            // Substring(5) strips the five-letter "coins", so "coins500" becomes "Pack500".
            string name = "Pack" + card.m_ProductName[i].Substring(5);
            // Packs are placed at x = -450 + 300·i, that is -450, -150, 150 and 450.
            Button button = Btn(name, panel[2], -450 + 300 * i, 50, null, null, 250, 250);
            SShopElement element = button.gameObject.AddComponent<SShopElement>();
            // The loop index doubles as the tier, so pack order has to follow the Tier values.
            element.m_Tier = (SShopElement.Tier)i;
            element.m_ProductName = card.m_ProductName[i];
            element.m_Price = Txt(name + "Price", button.gameObject, 0, -80).gameObject;
            element.m_Coins = Txt(name + "Coins", button.gameObject, 0, 60).gameObject;
            button.onClick.AddListener(element.buyTier);
        }
        Btn("Restore", panel[2], -150, -200, callbacks.Restore);
        Btn("Refresh", panel[2], 150, -200, callbacks.Refresh);

        // The tabs act as one toggle group; the map tab also takes the tutorial on.
        Action<bool>[] show = { toggles.toggleWorkshop, toggles.toggleMap, toggles.toggleShop };
        // Tabs are placed at x = -300, 0 and 300, in the same order as names and show.
        Toggle[] tabs = names.Select((n, i) => Img(n + "Tab", canvas, -300 + 300 * i, 250, 200, 60).AddComponent<Toggle>()).ToArray();
        for (int i = 0; i < 3; i++)
        {
            int me = i;
            Txt(names[i] + "TabLabel", tabs[i].gameObject, 0, 0, names[i].ToLower());
            // isOn is set before any listener is added, so these first settings trigger nothing.
            tabs[i].isOn = i == 0;
            tabs[i].onValueChanged.AddListener(on =>
            {
                // When a tab turns on, the others are set off, and each of their listeners then
                // runs show with false. When a tab turns off, the filter yields nothing, so no
                // cascade starts.
                foreach (Toggle other in tabs.Where(t => on && t != tabs[me]))
                    other.isOn = false;
                show[me](on);
            });
        }
        shop.m_ToggleShop = tabs[2];
        shop.m_BtnMap = tabs[1].gameObject;

        shop.m_MenuPhoto = PhotoMenu(canvas, false).gameObject;
        // The back button of the photo view has no listener here and starts hidden.
        shop.m_MenuPhotoBack = Btn("PhotoBack", canvas, -W / 2 + 100, -H / 2 + 60, null, "back").gameObject;
        shop.m_MenuPhotoBack.SetActive(false);
        shop.m_PopupBuyImprovement = Popup(canvas, "BuyPopup", "improve", "Yes", "No").gameObject;
        shop.m_PopupFailCoins = Popup(canvas, "NoCoinsPopup", "nocoins", "Yes", "No").gameObject;
        Btn("Play", canvas, W / 2 - 140, -H / 2 + 60, shop.play, "play");
        Btn("Back", canvas, -W / 2 + 140, -H / 2 + 60, shop.back, "back");
        // A small button in the top-right corner that calls cheatAddCoins.
        Btn("Cheat", canvas, W / 2 - 60, H / 2 - 40, shop.cheatAddCoins, null, 60, 40);
        shop.m_Tutorial = Tutorial(canvas, false);
        STutorial tutorial = shop.m_Tutorial.GetComponent<STutorial>();
        // Added after the tab's first listener, so the map panel is shown before the tutorial
        // moves on. The tutorial moves on each time the map tab turns on.
        tabs[1].onValueChanged.AddListener(on => { if (on) tutorial.btnNextStep(); });
    }

    static void Transition()
    {
        GameObject canvas = Canvas(false);
        STransitionScene scene = Obj("Transition").AddComponent<STransitionScene>();
        scene.m_Background = Img("Background", canvas, 0, 0, W, H);
        scene.m_Landscape = Img("Landscape", canvas, -300, 0, 900, 500);
        scene.m_Bar = Img("Bar", canvas, 0, -260, 700, 100);
        Txt("WorldName", scene.m_Bar, 0, 0, string.Empty);
        scene.m_FadeTo = Img("Fade", canvas, 0, 0, W, H);
        // The fade starts fully transparent, with alpha 0.
        scene.m_FadeTo.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        // Five sprites for each part, one per world, for example landscape0 to landscape4.
        scene.m_SprLandscape = Sprites("landscape", 5);
        scene.m_SprBar = Sprites("bar", 5);
        scene.m_SprBackground = Sprites("background", 5);
        scene.m_FadeTime = 0.5f;
    }

    static GameObject Collider(string name, float x, float size, bool trigger)
    {
        BoxCollider box = Obj(name, null, x).AddComponent<BoxCollider>();
        // Boxes are 2 wide along x and size by size on the other two axes.
        box.size = new Vector3(2, size, size);
        box.isTrigger = trigger;
        return box.gameObject;
    }

    static GameObject TriggerPrefab(CollisionType type)
    {
        // The CollisionType decides the object's name, which is also the name the Prefab key uses.
        GameObject go = Collider(type == CollisionType.Appear ? "crearTerreno" : "eliminarTerreno", 0, 2, true);
        STrigger trigger = go.AddComponent<STrigger>();
        trigger.m_CollType = type;
        trigger.m_Trigger = new MyTrigger();
        return go;
    }

    // An animator with a clip for each state named so; each clip's end sends onComplete(state).
    static void Animated(GameObject go, Func<string, bool> states)
    {
        go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController
        {
            animationClips = ((AnimationState[])Enum.GetValues(typeof(AnimationState))).Where(s => s != AnimationState.AS_NONE && states(s.ToString())).Select(state =>
            {
                AnimationClip clip = new AnimationClip { name = state.ToString() };
                // Only states with IDLE or BALANCE in the name loop.
                clip.isLooping = clip.name.Contains("IDLE") || clip.name.Contains("BALANCE");
                // Names containing WALK, UP, SHOW or GAME_OVER last 3 s and the rest 1 s. Any name
                // that contains UP counts.
                clip.length = new[] { "WALK", "UP", "SHOW", "GAME_OVER" }.Any(clip.name.Contains) ? 3f : 1f;
                // An event at the clip's last moment calls onComplete with the state's integer
                // value.
                clip.events = new[] { new AnimationEvent { time = clip.length, functionName = "onComplete", intParameter = (int)state } };
                return clip;
            }).ToArray()
        };
        go.AddComponent<AnimationAsset>();
    }

    // A world's flight; world 0's is also the tutorial's scene.
    static void Play(int world)
    {
        // An overlay canvas keeps Host.ScreenPoint and the back-button test in pixels. The camera
        // stands at (12, 3, -10), looking at the flight.
        GameObject canvas = Canvas(true, 12, 3);
        GameObject game = Obj("PlayGame");
        SPlayGame play = game.AddComponent<SPlayGame>();
        SPlayVariables variables = game.AddComponent<SPlayVariables>();
        variables.VelocityGame = 10;
        variables.VelocityParallax1 = 4;
        variables.VelocityParallax2 = 2;
        variables.m_TimeMenuSubstractDissapear = 1.5f;
        variables.m_TimeDownBag = 0.5f;
        variables.m_RangeBirdY = new Vector2(0, 8);
        variables.m_RangeBirdX = new Vector2(-30, 30);

        // Terrain and two parallax sets of two tiles (a child renderer 300 wide); the colliders
        // that the tiles' triggers meet as they scroll; the trigger prefabs.
        GameObject[] sets = new[] { "Terrain", "Parallax", "ParallaxFar" }.Select((set, s) =>
        {
            GameObject holder = Obj(set + "s");
            GameObject[] tiles = Enumerable.Range(0, 2).Select(i => Prefab(set + world + "_" + i, () =>
            {
                GameObject tile = Obj(set + world + "_" + i, null, 0, s * 5, s * 10);
                // The renderer child is centred at x = 150 and is 300 wide.
                Obj(set + world + "_" + i + "Mesh", tile, 150).AddComponent<Renderer>().size = new Vector3(300, 4, 10);
                return tile;
            })).ToArray();
            // Only set 0 gets STerrains; both parallax sets get SParallaxBackground.
            if (s == 0)
                holder.AddComponent<STerrains>().m_ArrayPrefabs = tiles;
            else
                holder.AddComponent<SParallaxBackground>().m_ArrayPrefabs = tiles;
            return holder;
        }).ToArray();
        play.m_TerrainsPrefabs = sets[0];
        play.m_ParallaxPrefabs = sets[1];
        play.m_ParallaxPrefabs2 = sets[2];
        // Two solid colliders, 1000 tall, at x = -200 and x = 100.
        Collider("ColliderLeft", -200, 1000, false);
        Collider("ColliderRight", 100, 1000, false);
        // With resource set, these register under the same path-like keys that Resources.Load asks
        // for.
        Prefab("Prefabs/crearTerreno", () => TriggerPrefab(CollisionType.Appear), true);
        Prefab("Prefabs/eliminarTerreno", () => TriggerPrefab(CollisionType.Dissapear), true);

        // The balloon (in the air), the child in it, the whale; birds of the four types on layer
        // "birds". Index 2 is the tutorial's bird: a seagull, whose first sprite is album picture 1.
        play.m_Player = Obj("Balloon", null, 15, 12, 10);
        Animated(play.m_Player, n => n.StartsWith("AS_BALLOON"));
        play.m_PocoyoPrefab = Obj("Child", play.m_Player, 0, -1, 0);
        Animated(play.m_PocoyoPrefab, n => !n.StartsWith("AS_BALLOON") && !n.Contains("WHALE"));
        play.m_WhalePrefab = Obj("Whale", null, 20, -2, 12);
        // The whale is not a child of the balloon, so it moves on its own.
        Animated(play.m_WhalePrefab, n => n.Contains("WHALE"));
        TypeBird[] types = { TypeBird.TB_PAJARITO, TypeBird.TB_PAJAROTO, TypeBird.TB_GAVIOTA, TypeBird.TB_TUCAN };
        string[] birds = { "Pajarito", "Pajaroto", "Seagull", "Tucan" };
        // The keys are the bird names without the world, so one bird prefab serves every world.
        play.m_ListAssetsBirds = types.Select((type, i) => new SPlayGame.BirdAsset { typeBird = type, asset = Prefab(birds[i], () =>
        {
            GameObject bird = Obj(birds[i]);
            // Layer 8 is the "birds" layer named in RegisterAll.
            bird.layer = 8;
            bird.AddComponent<SphereCollider>().radius = 1.5f;
            return bird;
        }) }).ToList();

        // The bar sits 50 pixels below the top edge.
        GameObject barObject = UI("MenuBar", canvas, 0, H / 2 - 50, 700, 60);
        SMenuBarGame bar = barObject.AddComponent<SMenuBarGame>();
        UI("bardistance", barObject, 0, 0, 660, 40);
        bar.m_Distance = Txt("Distance", barObject, -450, 0);
        bar.m_Record = Img("RecordMark", barObject, -310, 0, 10, 50);
        bar.m_Balloon = Img("BalloonIcon", barObject, -310, 0, 40, 40);
        play.m_MenuBar = barObject;

        // The sack menu, laid out at the right edge (it parks two widths to the right).
        GameObject sacks = UI("SubstractMenu", canvas, 380, -60, 480, 560);
        SMenuSubstractGame substract = sacks.AddComponent<SMenuSubstractGame>();
        substract.m_Pocoyo = Img("Face", sacks, -160, 200, 120, 120).GetComponent<Image>();
        substract.m_PocoyoIdle = new Sprite("face_idle");
        substract.m_PocoyoHappy = new Sprite("face_happy");
        substract.m_PocoyoSadness = new Sprite("face_sad");
        substract.m_TxtNumberSubstract = Txt("Target", sacks, 60, 200);
        substract.m_TxtResult1 = Txt("Line1", sacks, 0, 120);
        substract.m_TxtResult2 = Txt("Line2", sacks, 0, 60);
        substract.m_TxtResult3 = Txt("Line3", sacks, 0, 0);
        // The message shares y = 60 with Line2.
        substract.m_TxtMessageResult = Txt("Message", sacks, 0, 60);
        // Sacks are numbered 1 to 5 and placed at x = -285 + 95·i, from -190 to 190. They get no
        // listener here.
        substract.m_ListBags = Enumerable.Range(1, 5).Select(i =>
        {
            Button sack = Btn("Sack" + i, sacks, -285 + 95 * i, -200, null, null, 85, 85);
            Txt("Sack" + i + "Number", sack.gameObject, 0, 0);
            return sack;
        }).ToList();
        play.m_MenuSubstract = sacks;

        play.m_MenuPhoto = PhotoMenu(canvas, true).gameObject;
        play.m_FadeTo = Img("Fade", canvas, 0, 0, W, H);
        // Color.black is opaque, so the fade starts fully covering the screen.
        play.m_FadeTo.GetComponent<Image>().color = Color.black;
        play.m_Popup = Popup(canvas, "BackPopup", "back", "Yes", "No").gameObject;
        // The back button sits in the top-left corner and calls play.back.
        play.m_BackButton = Btn("Back", canvas, -W / 2 + 60, H / 2 - 60, play.back, null, 100, 100).gameObject;
        // Unlike the menus, the flight starts with its tutorial overlay active.
        play.m_Tutorial = Tutorial(canvas, true);
    }

    static void Recount()
    {
        GameObject canvas = Canvas(false);
        SRecount recount = Obj("Recount").AddComponent<SRecount>();
        recount.m_Canvas = canvas.GetComponent<Canvas>();
        recount.m_Close = Btn("Close", canvas, W / 2 - 60, H / 2 - 60, recount.back, null, 80, 80);
        recount.m_Retry = Btn("Retry", canvas, -200, -280, recount.retry, "retry");
        recount.m_Workshop = Btn("Workshop", canvas, 200, -280, recount.workshop, "workshop");
        recount.m_Money = Txt("Coins", canvas, 0, 300);
        // The map is placed at the canvas centre.
        recount.m_MapRotate = Map(canvas, 0).gameObject;

        GameObject left = UI("LeftPanel", canvas, -420, 0, 350, 400);
        SMenuLeftRecount leftPanel = left.AddComponent<SMenuLeftRecount>();
        leftPanel.m_Distance = Txt("Distance", left, 0, 100);
        leftPanel.m_Record = Txt("Record", left, 0, 0);
        // The new-record mark carries a star on each side.
        leftPanel.m_MarkRecord = Img("NewRecord", left, 0, -100, 200, 80);
        Img("starLeft", leftPanel.m_MarkRecord, -120, 0, 50, 50);
        Img("starRight", leftPanel.m_MarkRecord, 120, 0, 50, 50);

        GameObject right = UI("RightPanel", canvas, 420, 0, 350, 400);
        SMenuRightRecount rightPanel = right.AddComponent<SMenuRightRecount>();
        rightPanel.m_Good = Txt("GoodPhotos", right, 0, 150);
        rightPanel.m_Great = Txt("GreatPhotos", right, 0, 80);
        rightPanel.m_Double = Txt("DoublePhotos", right, 0, 10);
        rightPanel.m_Substracts = Txt("Substracts", right, 0, -60);
        rightPanel.m_Money = Txt("RunCoins", right, 0, -130);

        recount.m_Tutorial = Tutorial(canvas, false);
        // "Yes" answers 1 and "No" answers 0.
        recount.m_PopupVideoReward = Popup(canvas, "VideoPopup", "video", "Yes", "No").gameObject;
    }

    static void Components()
    {
        GameObject canvas = Canvas(true);
        Carousel carousel = Obj("Carousel").AddComponent<Carousel>();
        // Three balloons are children of the carousel, each with a 2 by 3 by 2 renderer.
        carousel.m_Ballons = Enumerable.Range(1, 3).Select(i =>
        {
            GameObject balloon = Obj("CarouselBalloon" + i, carousel.gameObject);
            balloon.AddComponent<Renderer>().size = new Vector3(2, 3, 2);
            return balloon;
        }).ToArray();
        carousel.m_TimeTransition = 0.5f;
        Btn("Left", canvas, -300, -250, carousel.left);
        Btn("Right", canvas, 300, -250, carousel.right);

        MoveCamera mover = Obj("CameraMover").AddComponent<MoveCamera>();
        mover.m_Button = Btn("MoveCamera", canvas, 0, -250, null);
        // Four curve points, each moving further back in z, from -10 to -16.
        mover.m_ArrayLerps = new[] { new Vector3(0, 0, -10), new Vector3(-5, 5, -12), new Vector3(5, 8, -14), new Vector3(0, 4, -16) }
            .Select((p, i) => Obj("CurvePoint" + i, null, p.x, p.y, p.z).transform).ToArray();
        // The camera's position target is the last curve point.
        mover.m_PosCamera = mover.m_ArrayLerps[3];
        mover.m_ViewCamera = Obj("CameraTarget").transform;
        mover.m_SpeedPos = 2f;
        mover.m_SpeedRot = 1f;
        mover.m_IterationsLerp = 10;
        mover.m_isLerp = true;

        SDragComponent slider = Obj("Slider").AddComponent<SDragComponent>();
        slider.m_BackgroundToDrag = Img("SliderBar", canvas, 0, -150, 400, 40);
        // The handle starts at x = -150 on a bar 400 wide centred at 0.
        slider.m_ObjectToDrag = Img("SliderHandle", canvas, -150, -150, 60, 60);

        SItweenEasy ease = Obj("EasePreview").AddComponent<SItweenEasy>();
        ease.m_EaseType = SItweenEasy.EaseType.ET_BOUNCE;
        ease.m_LoopType = SItweenEasy.LoopType.LT_PINGPONG;
        // A bounce ease that ping-pongs over 3 s.
        ease.m_TimeToFinish = 3f;
    }
}
