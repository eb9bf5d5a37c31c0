/*
 * The game's scenes, built in code as Unity would load them: each builder creates just the objects,
 * components, field values and button wiring that the scripts look up or that a player presses.
 * Menu canvases sit in front of their camera (screen space - camera); the flight's canvas is in
 * screen pixels (overlay), as SPlayGame compares the back button's position with the touch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    static float W { get { return Screen.width; } }
    static float H { get { return Screen.height; } }
    static Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();

    public static void RegisterAll()
    {
        Engine.LayerNames[8] = "birds";
        Engine.RegisterScene("Intro", Intro);
        Engine.RegisterScene("SN_MAINSCREEN", MainScreen);
        Engine.RegisterScene("SN_WORKSHOP", Workshop);
        Engine.RegisterScene("SN_TRANSITION", Transition);
        Engine.RegisterScene("SN_RECOUNT", Recount);
        Engine.RegisterScene("SN_TUTORIAL", () => Play(0));
        for (int w = 0; w < 5; w++)
        {
            int world = w;
            Engine.RegisterScene(((WorldType)w).ToString(), () => Play(world));
        }
        Engine.RegisterScene("Components", Components);
    }

    // ---------------------------------------------------------------- helpers

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static GameObject UI(string name, GameObject parent, float x, float y, float w, float h)
    {
        GameObject go = Obj(name, parent, x, y);
        RectTransform rect = go.GetComponent<RectTransform>();
        if (rect == null)
            rect = go.AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(w, h);
        return go;
    }

    public static Image Img(string name, GameObject parent, float x, float y, float w, float h, Sprite sprite = null)
    {
        Image image = UI(name, parent, x, y, w, h).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    /// <summary>A Text; with a key, an STranslation that fills it.</summary>
    public static Text Txt(string name, GameObject parent, float x, float y, string key = null)
    {
        Text text = UI(name, parent, x, y, 300, 60).AddComponent<Text>();
        text.text = string.Empty;
        if (key != null)
            text.gameObject.AddComponent<STranslation>().m_NameProperty = key;
        return text;
    }

    public static Button Btn(string name, GameObject parent, float x, float y, UnityAction click, string key = null, float w = 200, float h = 80)
    {
        GameObject go = Img(name, parent, x, y, w, h).gameObject;
        Button button = go.AddComponent<Button>();
        if (click != null)
            button.onClick.AddListener(click);
        if (key != null)
            Txt(name + "Label", go, 0, 0, key);
        return button;
    }

    static Sprite[] Sprites(string prefix, int count, int from = 0)
    {
        return Enumerable.Range(from, count).Select(i => new Sprite(prefix + i)).ToArray();
    }

    static Camera MainCamera(float x, float y, float z)
    {
        GameObject go = Obj("Main Camera", null, x, y, z);
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    /// <summary>
    /// A camera and a canvas W x H. Overlay: the canvas is in pixels. Otherwise it stands 10 units
    /// in front of the camera, scaled to fill its view, so WorldToViewportPoint maps it to the screen.
    /// </summary>
    static GameObject Canvas(bool overlay)
    {
        Camera camera = MainCamera(0, 0, -10);
        GameObject canvas = UI("Canvas", null, 0, 0, W, H);
        canvas.AddComponent<Canvas>();
        if (overlay)
            canvas.transform.position = new Vector3(W / 2, H / 2, 0);
        else
        {
            float scale = 2 * 10 * Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2) / H;
            canvas.transform.localScale = new Vector3(scale, scale, scale);
        }
        return canvas;
    }

    /// <summary>A prefab made once (until the engine is reset), registered with Resources under a path.</summary>
    static GameObject Prefab(string key, Func<GameObject> make, bool resource = false)
    {
        GameObject prefab;
        if (!m_Prefabs.TryGetValue(key, out prefab) || prefab == null)
        {
            prefab = Engine.MakePrefab(make());
            m_Prefabs[key] = prefab;
            if (resource)
                Engine.RegisterResource(key, prefab);
        }
        return prefab;
    }

    /// <summary>SPopups with a fade image and a popup holding a message and buttons (name, answer).</summary>
    static SPopups Popup(GameObject canvas, string name, string key, params string[] buttons)
    {
        GameObject root = UI(name, canvas, 0, 0, W, H);
        SPopups popup = root.AddComponent<SPopups>();
        popup.m_ImgFade = Img(name + "Fade", root, 0, 0, W, H).gameObject;
        popup.m_Popup = Img(name + "Box", root, 0, 0, 700, 450).gameObject;
        if (key != null)
            Txt(name + "Message", popup.m_Popup, 0, 120, key);
        for (int i = 0; i < buttons.Length; i++)
        {
            int answer = buttons[i] == "Yes" ? 1 : 0;
            Btn(buttons[i], popup.m_Popup, (i - (buttons.Length - 1) / 2f) * 240, -150, () => popup.exitPopup(answer), buttons[i].ToLower());
        }
        return popup;
    }

    /// <summary>The tutorial overlay: four boxes, the text, exit and next; the parts start hidden.</summary>
    static GameObject Tutorial(GameObject canvas, bool active)
    {
        GameObject root = UI("Tutorial", canvas, 0, 0, W, H);
        STutorial tutorial = root.AddComponent<STutorial>();
        tutorial.m_BoxLeft = Img("BoxLeft", root, 0, 0, 0, 0).gameObject;
        tutorial.m_BoxUp = Img("BoxUp", root, 0, 0, 0, 0).gameObject;
        tutorial.m_BoxRight = Img("BoxRight", root, 0, 0, 0, 0).gameObject;
        tutorial.m_BoxDown = Img("BoxDown", root, 0, 0, 0, 0).gameObject;
        tutorial.m_Text = Img("TutorialBubble", root, 0, 220, 800, 160).gameObject;
        Txt("TutorialText", tutorial.m_Text, 0, 0, string.Empty);
        tutorial.m_Exit = Btn("Exit", root, -W / 2 + 100, H / 2 - 60, tutorial.exit, "exit").gameObject;
        tutorial.m_NextStepTouchable = Btn("Next", root, W / 2 - 120, -H / 2 + 60, tutorial.btnNextStep).gameObject;
        foreach (GameObject part in new[] { tutorial.m_BoxLeft, tutorial.m_BoxUp, tutorial.m_BoxRight, tutorial.m_BoxDown,
            tutorial.m_Text, tutorial.m_Exit, tutorial.m_NextStepTouchable })
            part.SetActive(false);
        root.SetActive(active);
        return root;
    }

    /// <summary>The photo menu: polaroid and photo; in a flight also flash, double photos, particles and birds.</summary>
    static SMenuPhotoGame PhotoMenu(GameObject canvas, bool flight)
    {
        GameObject root = UI("PhotoMenu", canvas, 0, 0, 600, 500);
        SMenuPhotoGame menu = root.AddComponent<SMenuPhotoGame>();
        menu.m_Polaroid = Img("Polaroid", root, 0, 0, 600, 500).gameObject;
        menu.m_Photo = PhotoSlot("Photo", menu.m_Polaroid, 0);
        menu.m_SpritePocoyoWorld = Sprites("world0_", 2);
        menu.m_SpriteIslands = Sprites("world1_", 2);
        menu.m_SpriteForest = Sprites("world2_", 2);
        menu.m_SpriteDesert = Sprites("world3_", 2);
        menu.m_SpriteSnow = Sprites("world4_", 2);
        if (!flight)
            return menu;
        menu.m_Background = Img("Flash", root, 0, 0, W, H);
        menu.m_Background.transform.SetAsFirstSibling();
        menu.m_DoublePhoto1 = PhotoSlot("Photo1", menu.m_Polaroid, -140);
        menu.m_DoublePhoto2 = PhotoSlot("Photo2", menu.m_Polaroid, 140);
        menu.m_ParticleStarsRarity1 = Obj("StarsRarity1", root).AddComponent<ParticleSystem>();
        menu.m_ParticleStarsRarity2 = Obj("StarsRarity2", root).AddComponent<ParticleSystem>();
        Func<int, Sprite[]> birds = from => Enumerable.Range(from, 10).Select(i => Resources.Load<Sprite>("images/PlayGame/Pajaros/" + i)).ToArray();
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

    static SMapRotate Map(GameObject parent, float x, float y)
    {
        GameObject root = UI("MapRotate", parent, x, y, 400, 400);
        SMapRotate map = root.AddComponent<SMapRotate>();
        map.m_Map = Img("Map", root, 0, 0, 400, 400).gameObject;
        map.m_Clouds = Img("Clouds", root, 0, 0, 400, 400).gameObject;
        Image point = Img("Point", root, 0, 180, 10, 10);
        point.enabled = false;
        map.m_Points = point.gameObject;
        map.m_SpeedMap = 30f;
        return map;
    }

    // ---------------------------------------------------------------- scenes

    /// <summary>The tuning of the game, kept across loads (it is built by Intro, or alone by the host).</summary>
    public static SLevelData LevelData()
    {
        SLevelData data = Obj("LevelData").AddComponent<SLevelData>();
        data.m_PowerUpCoins = new[] { 100, 250, 500 };
        data.m_ValuesPowerup = new SLevelData.ImproveValues { velocity = 1, weight = 10, burner = 8, camera = 10 };
        data.m_GoodPhotoMoney = 10;
        data.m_BadPhotoMoney = 2;
        data.m_DoublePhotoMoney = 25;
        data.m_SubstractMoney = 5;
        data.m_DistanceMoneyDivision = 10;
        data.m_IAPElements = new[] { 0.99f, 1.99f, 4.99f, 9.99f }.Zip(new[] { 500, 1000, 3000, 10000 },
            (money, coins) => new SLevelData.IAPMoney { money = money, coins = coins }).ToArray();
        int[][] slots = { new[] { 0, 1 }, new[] { 0, 1, 2 }, new[] { 0, 1, 2 }, new[] { 0, 1, 2, 3 }, new[] { 0, 1, 2, 3 } };
        Vector2[] ranges = { new Vector2(5, 10), new Vector2(6, 13), new Vector2(8, 16), new Vector2(10, 20), new Vector2(12, 25) };
        data.m_LevelData = slots.Zip(ranges, (s, r) => new SLevelData.levelData { typeBirds = s, numberSubstract = r }).ToArray();
        data.m_BirdsCreate = new[] { 0f, 1f, 2f, 3f }.Select(f => new SLevelData.BirdCreate { FirsSec = f, SecondSec = f + 1.5f }).ToArray();
        data.m_BirdsImage = new[] {
            new SLevelData.BirdImage { percentage = 70, velocity = 1f, asset = new[] { 0, 1, 2, 3, 4, 5 } },
            new SLevelData.BirdImage { percentage = 25, velocity = 0.8f, asset = new[] { 6, 7, 8 } },
            new SLevelData.BirdImage { percentage = 5, velocity = 0.6f, asset = new[] { 9 } } };
        return data;
    }

    static void Intro()
    {
        MainCamera(0, 0, -10);
        Obj("Intro").AddComponent<SIntro>();
        LevelData();
    }

    static void MainScreen()
    {
        GameObject canvas = Canvas(false);
        SMainScreen screen = Obj("MainScreen").AddComponent<SMainScreen>();
        screen.m_Canvas = canvas.GetComponent<Canvas>();
        screen.m_LogoSpanish = Img("LogoSpanish", canvas, 0, 200, 600, 200);
        screen.m_LogoEnglish = Img("LogoEnglish", canvas, 0, 200, 600, 200);
        screen.m_BtnPlay = Btn("Play", canvas, 0, -60, () => { screen.buttonsDissapear(); screen.play(); }, "play", 300, 120).gameObject;
        screen.m_BtnOptions = Btn("Options", canvas, -300, -250, screen.options, "options").gameObject;
        screen.m_BtnApps = Btn("Apps", canvas, 300, -250, screen.apps, "apps").gameObject;
        screen.m_BtnLanguage = Btn("Language", canvas, W / 2 - 100, H / 2 - 60, screen.language, null, 100, 100).gameObject;

        SPopups options = Popup(canvas, "OptionsPopup", "options", "Close");
        GameObject box = options.m_Popup;
        Btn("Tutorial", box, -120, 100, screen.tutorial, "tutorial");
        Btn("Reset", box, 120, 100, screen.resetGame, "reset");
        string[] links = { "Terms", "Privacy", "", "Facebook", "Twitter", "MoreApps" };
        for (int i = 0; i < links.Length; i++)
        {
            int link = i;
            if (links[i] != "")
                Btn(links[i], box, -280 + 112 * (i - (i > 2 ? 1 : 0)), -20, () => screen.links(link), null, 100, 60);
        }
        screen.m_PopupOptions = options.gameObject;

        SPopups languages = Popup(canvas, "LanguagePopup", "language", "Close");
        Btn("Spanish", languages.m_Popup, -120, 0, () => screen.selectLanguage(0));
        Btn("English", languages.m_Popup, 120, 0, () => screen.selectLanguage(1));
        screen.m_PopupLanguages = languages.gameObject;

        screen.m_Tutorial = Tutorial(canvas, false);
    }

    static GameObject Skill(GameObject parent, SWorkShop shop, string name, SSkillsGame.Skills kind, float y)
    {
        GameObject go = Img(name, parent, -400, y, 300, 110).gameObject;
        SSkillsGame skill = go.AddComponent<SSkillsGame>();
        skill.m_Skill = kind;
        skill.m_ArrayImages = Sprites(name.ToLower(), 4);
        Img("Icon", go, -90, 0, 100, 100);
        Txt(name + "Name", go, 30, 30, name.ToLower());
        Txt("Price", Img("PriceBox", go, 60, -25, 120, 50).gameObject, 0, 0);
        go.AddComponent<Button>().onClick.AddListener(() => shop.buyImprove(go));
        return go;
    }

    static void Workshop()
    {
        GameObject canvas = Canvas(false);
        SWorkShop shop = Obj("WorkShop").AddComponent<SWorkShop>();
        shop.m_Canvas = canvas.GetComponent<Canvas>();
        shop.m_Money = Txt("Coins", canvas, 0, 320);

        GameObject panels = UI("Panels", canvas, 0, -30, W, 600);
        TogglePanel toggles = panels.AddComponent<TogglePanel>();
        GameObject[] panel = new GameObject[3];
        string[] names = { "Workshop", "Map", "Shop" };
        for (int i = 0; i < 3; i++)
        {
            panel[i] = UI(names[i] + "Panel", panels, 0, 0, W, 600);
            CanvasGroup group = panel[i].AddComponent<CanvasGroup>();
            group.alpha = i == 0 ? 1 : 0;
            group.interactable = group.blocksRaycasts = i == 0;
        }
        toggles.workshopObject = panel[0];
        toggles.mapObject = panel[1];
        toggles.shopObject = panel[2];

        // Workshop panel: the four upgrades.
        shop.m_SpeedSkill = Skill(panel[0], shop, "Speed", SSkillsGame.Skills.S_VELOCITY, 180);
        shop.m_WeigthSkill = Skill(panel[0], shop, "Weight", SSkillsGame.Skills.S_WEIGHT, 60);
        shop.m_BurnerSkill = Skill(panel[0], shop, "Burner", SSkillsGame.Skills.S_BURNER, -60);
        shop.m_CameraSkill = Skill(panel[0], shop, "Camera", SSkillsGame.Skills.S_CAMERA, -180);
        // Map panel: the map, and the album that the tutorial's map steps open; then the shop.
        Map(panel[1], -300, 0);
        GameObject album = UI("Album", panel[1], 250, 0, 500, 500);
        GameObject view = UI("AlbumView", album, 0, 0, 500, 500);
        view.AddComponent<ScrollRect>();
        shop.m_ContentBirdPictures = UI("AlbumContent", view, -200, 200, 400, 500);
        shop.m_BirdPicture = Prefab("BirdPicture", () => { GameObject p = Img("BirdPicture", null, 0, 0, 200, 200).gameObject; p.AddComponent<Button>(); return p; });
        // The store object comes before the four packs.
        GameObject store = Obj("Store", panel[2]);
        Sdkbox.IAP iap = store.AddComponent<Sdkbox.IAP>();
        IAPCallbacks callbacks = store.AddComponent<IAPCallbacks>();
        IAProductCard card = store.AddComponent<IAProductCard>();
        string[] prices = { "0.99 €", "1.99 €", "4.99 €", "9.99 €" };
        card.m_ProductName = new[] { "coins500", "coins1000", "coins3000", "coins10000" };
        iap.products = card.m_ProductName.Select((n, i) => new Sdkbox.Product { name = n, price = prices[i] }).ToArray();
        for (int i = 0; i < 4; i++)
        {
            string name = "Pack" + card.m_ProductName[i].Substring(5);
            SShopElement element = Btn(name, panel[2], -450 + 300 * i, 50, null, null, 250, 250).gameObject.AddComponent<SShopElement>();
            element.m_Tier = (SShopElement.Tier)i;
            element.m_ProductName = card.m_ProductName[i];
            element.m_Price = Txt(name + "Price", element.gameObject, 0, -80).gameObject;
            element.m_Coins = Txt(name + "Coins", element.gameObject, 0, 60).gameObject;
            element.GetComponent<Button>().onClick.AddListener(element.buyTier);
        }
        Btn("Restore", panel[2], -150, -200, callbacks.Restore);
        Btn("Refresh", panel[2], 150, -200, callbacks.Refresh);

        // The tabs act as one toggle group: turning one on turns the others off.
        Toggle[] tabs = new Toggle[3];
        Action<bool>[] show = { toggles.toggleWorkshop, toggles.toggleMap, toggles.toggleShop };
        for (int i = 0; i < 3; i++)
        {
            tabs[i] = Img(names[i] + "Tab", canvas, -300 + 300 * i, 250, 200, 60).gameObject.AddComponent<Toggle>();
            Txt(names[i] + "TabLabel", tabs[i].gameObject, 0, 0, names[i].ToLower());
            tabs[i].isOn = i == 0;
        }
        for (int i = 0; i < 3; i++)
        {
            int me = i;
            tabs[i].onValueChanged.AddListener(on =>
            {
                if (on)
                    foreach (Toggle other in tabs.Where(t => t != tabs[me]))
                        other.isOn = false;
                show[me](on);
            });
        }
        shop.m_ToggleShop = tabs[2];
        shop.m_BtnMap = tabs[1].gameObject;

        // Photo of an album bird, its back button, the two popups, the buttons and the tutorial.
        shop.m_MenuPhoto = PhotoMenu(canvas, false).gameObject;
        shop.m_MenuPhotoBack = Btn("PhotoBack", canvas, -W / 2 + 100, -H / 2 + 60, null, "back").gameObject;
        shop.m_MenuPhotoBack.SetActive(false);
        shop.m_PopupBuyImprovement = Popup(canvas, "BuyPopup", "improve", "Yes", "No").gameObject;
        shop.m_PopupFailCoins = Popup(canvas, "NoCoinsPopup", "nocoins", "Yes", "No").gameObject;
        Btn("Play", canvas, W / 2 - 140, -H / 2 + 60, shop.play, "play");
        Btn("Back", canvas, -W / 2 + 140, -H / 2 + 60, shop.back, "back");
        Btn("Cheat", canvas, W / 2 - 60, H / 2 - 40, shop.cheatAddCoins, null, 60, 40);
        shop.m_Tutorial = Tutorial(canvas, false);
        STutorial tutorial = shop.m_Tutorial.GetComponent<STutorial>();
        tabs[1].onValueChanged.AddListener(on => { if (on) tutorial.btnNextStep(); });
    }

    static void Transition()
    {
        GameObject canvas = Canvas(false);
        STransitionScene scene = Obj("Transition").AddComponent<STransitionScene>();
        scene.m_Background = Img("Background", canvas, 0, 0, W, H).gameObject;
        scene.m_Landscape = Img("Landscape", canvas, -300, 0, 900, 500).gameObject;
        scene.m_Bar = Img("Bar", canvas, 0, -260, 700, 100).gameObject;
        Txt("WorldName", scene.m_Bar, 0, 0, string.Empty);
        scene.m_FadeTo = Img("Fade", canvas, 0, 0, W, H).gameObject;
        scene.m_FadeTo.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        scene.m_SprLandscape = Sprites("landscape", 5);
        scene.m_SprBar = Sprites("bar", 5);
        scene.m_SprBackground = Sprites("background", 5);
        scene.m_FadeTime = 0.5f;
    }

    /// <summary>A tile of terrain or parallax: an object whose child renderer is 300 wide.</summary>
    static GameObject Tile(string name, float y, float z)
    {
        GameObject tile = Obj(name, null, 0, y, z);
        Obj(name + "Mesh", tile, 150, 0, 0).AddComponent<Renderer>().size = new Vector3(300, 4, 10);
        return tile;
    }

    static GameObject TriggerPrefab(CollisionType type)
    {
        GameObject go = Obj(type == CollisionType.Appear ? "crearTerreno" : "eliminarTerreno");
        STrigger trigger = go.AddComponent<STrigger>();
        trigger.m_CollType = type;
        trigger.m_Trigger = new MyTrigger();
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(2, 2, 2);
        box.isTrigger = true;
        return go;
    }

    static void Animated(GameObject go, params AnimationState[] states)
    {
        AnimationClip[] clips = states.Select(state =>
        {
            string name = state.ToString();
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.isLooping = name.Contains("IDLE") || name.Contains("BALANCE");
            clip.length = name.Contains("WALK") || name.Contains("UP") || name.Contains("SHOW") || name.Contains("GAME_OVER") ? 3f : 1f;
            clip.events = new[] { new AnimationEvent { time = clip.length, functionName = "onComplete", intParameter = (int)state } };
            return clip;
        }).ToArray();
        go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
        go.AddComponent<AnimationAsset>();
    }

    /// <summary>A world's flight; world 0 is also the tutorial's scene.</summary>
    static void Play(int world)
    {
        MainCamera(12, 3, -10);
        GameObject canvas = UI("Canvas", null, 0, 0, W, H);
        canvas.AddComponent<Canvas>();
        canvas.transform.position = new Vector3(W / 2, H / 2, 0);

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

        // Terrain and parallax sets; the colliders that their tiles' triggers meet as they scroll.
        string[] sets = { "Terrain", "Parallax", "ParallaxFar" };
        GameObject[] holders = new GameObject[3];
        for (int s = 0; s < 3; s++)
        {
            int set = s;
            GameObject[] tiles = Enumerable.Range(0, 2).Select(i => Prefab(sets[set] + world + "_" + i,
                () => Tile(sets[set] + world + "_" + i, set * 5, set * 10))).ToArray();
            holders[s] = Obj(sets[s] + "s");
            if (s == 0)
                holders[s].AddComponent<STerrains>().m_ArrayPrefabs = tiles;
            else
                holders[s].AddComponent<SParallaxBackground>().m_ArrayPrefabs = tiles;
        }
        play.m_TerrainsPrefabs = holders[0];
        play.m_ParallaxPrefabs = holders[1];
        play.m_ParallaxPrefabs2 = holders[2];
        Obj("ColliderLeft", null, -200).AddComponent<BoxCollider>().size = new Vector3(2, 1000, 1000);
        Obj("ColliderRight", null, 100).AddComponent<BoxCollider>().size = new Vector3(2, 1000, 1000);
        Prefab("Prefabs/crearTerreno", () => TriggerPrefab(CollisionType.Appear), true);
        Prefab("Prefabs/eliminarTerreno", () => TriggerPrefab(CollisionType.Dissapear), true);

        // The balloon (up in the air), the child in it, the whale; birds of the four types.
        play.m_Player = Obj("Balloon", null, 15, 12, 10);
        Animated(play.m_Player, AnimationState.AS_BALLOON_UP, AnimationState.AS_BALLOON_BALANCE);
        play.m_PocoyoPrefab = Obj("Child", play.m_Player, 0, -1, 0);
        Animated(play.m_PocoyoPrefab, AnimationState.AS_POCOYO_IDLE, AnimationState.AS_WALK_TO_BALLOON, AnimationState.AS_POCOYO_IDLE_BALLOON,
            AnimationState.AS_POCOYO_THINK_SUBSTRACT, AnimationState.AS_POCOYO_TAKE_SACK, AnimationState.AS_POCOYO_LEAVE_SACK,
            AnimationState.AS_CAMERA_TAKE, AnimationState.AS_CAMERA_TAKE_PHOTO, AnimationState.AS_CAMERA_LEAVE,
            AnimationState.AS_POCOYO_GAME_OVER, AnimationState.AS_POCOYO_GAME_OVER_RECORD);
        play.m_WhalePrefab = Obj("Whale", null, 20, -2, 12);
        Animated(play.m_WhalePrefab, AnimationState.AS_WHALE_SHOW);
        // Index 2 is the tutorial's bird: a seagull, whose first sprite is album picture 1.
        TypeBird[] types = { TypeBird.TB_PAJARITO, TypeBird.TB_PAJAROTO, TypeBird.TB_GAVIOTA, TypeBird.TB_TUCAN };
        string[] birdNames = { "Pajarito", "Pajaroto", "Seagull", "Tucan" };
        play.m_ListAssetsBirds = types.Select((type, i) => new SPlayGame.BirdAsset
        {
            typeBird = type,
            asset = Prefab(birdNames[i], () =>
            {
                GameObject bird = Obj(birdNames[i]);
                bird.layer = 8;
                bird.AddComponent<SphereCollider>().radius = 1.5f;
                return bird;
            })
        }).ToList();

        // The distance bar.
        GameObject barObject = UI("MenuBar", canvas, 0, H / 2 - 50, 700, 60);
        SMenuBarGame bar = barObject.AddComponent<SMenuBarGame>();
        UI("bardistance", barObject, 0, 0, 660, 40);
        bar.m_Distance = Txt("Distance", barObject, -450, 0);
        bar.m_Record = Img("RecordMark", barObject, -310, 0, 10, 50).gameObject;
        bar.m_Balloon = Img("BalloonIcon", barObject, -310, 0, 40, 40).gameObject;
        play.m_MenuBar = barObject;

        // The sack menu, laid out at the right edge (it parks two widths to the right).
        GameObject sacks = UI("SubstractMenu", canvas, 380, -60, 480, 560);
        SMenuSubstractGame substract = sacks.AddComponent<SMenuSubstractGame>();
        substract.m_Pocoyo = Img("Face", sacks, -160, 200, 120, 120);
        substract.m_PocoyoIdle = new Sprite("face_idle");
        substract.m_PocoyoHappy = new Sprite("face_happy");
        substract.m_PocoyoSadness = new Sprite("face_sad");
        substract.m_TxtNumberSubstract = Txt("Target", sacks, 60, 200);
        substract.m_TxtResult1 = Txt("Line1", sacks, 0, 120);
        substract.m_TxtResult2 = Txt("Line2", sacks, 0, 60);
        substract.m_TxtResult3 = Txt("Line3", sacks, 0, 0);
        substract.m_TxtMessageResult = Txt("Message", sacks, 0, 60);
        substract.m_ListBags = Enumerable.Range(1, 5).Select(i =>
        {
            Button sack = Btn("Sack" + i, sacks, -190 + 95 * (i - 1), -200, null, null, 85, 85);
            Txt("Sack" + i + "Number", sack.gameObject, 0, 0);
            return sack;
        }).ToList();
        play.m_MenuSubstract = sacks;

        play.m_MenuPhoto = PhotoMenu(canvas, true).gameObject;
        play.m_FadeTo = Img("Fade", canvas, 0, 0, W, H).gameObject;
        play.m_FadeTo.GetComponent<Image>().color = Color.black;
        play.m_Popup = Popup(canvas, "BackPopup", "back", "Yes", "No").gameObject;
        play.m_BackButton = Btn("Back", canvas, -W / 2 + 60, H / 2 - 60, play.back, null, 100, 100).gameObject;
        play.m_Tutorial = Tutorial(canvas, true);
        play.m_Canvas = canvas;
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
        recount.m_MapRotate = Map(canvas, 0, 0).gameObject;

        GameObject left = UI("LeftPanel", canvas, -420, 0, 350, 400);
        SMenuLeftRecount leftPanel = left.AddComponent<SMenuLeftRecount>();
        leftPanel.m_Distance = Txt("Distance", left, 0, 100);
        leftPanel.m_Record = Txt("Record", left, 0, 0);
        leftPanel.m_MarkRecord = Img("NewRecord", left, 0, -100, 200, 80).gameObject;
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
        recount.m_PopupVideoReward = Popup(canvas, "VideoPopup", "video", "Yes", "No").gameObject;
    }

    static void Components()
    {
        GameObject canvas = Canvas(true);
        Carousel carousel = Obj("Carousel").AddComponent<Carousel>();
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
        mover.m_ArrayLerps = new[] { new Vector3(0, 0, -10), new Vector3(-5, 5, -12), new Vector3(5, 8, -14), new Vector3(0, 4, -16) }
            .Select((p, i) => Obj("CurvePoint" + i, null, p.x, p.y, p.z).transform).ToArray();
        mover.m_PosCamera = mover.m_ArrayLerps[3];
        mover.m_ViewCamera = Obj("CameraTarget").transform;
        mover.m_SpeedPos = 2f;
        mover.m_SpeedRot = 1f;
        mover.m_IterationsLerp = 10;
        mover.m_isLerp = true;

        SDragComponent slider = Obj("Slider").AddComponent<SDragComponent>();
        slider.m_BackgroundToDrag = Img("SliderBar", canvas, 0, -150, 400, 40).gameObject;
        slider.m_ObjectToDrag = Img("SliderHandle", canvas, -150, -150, 60, 60).gameObject;

        SItweenEasy ease = Obj("EasePreview").AddComponent<SItweenEasy>();
        ease.m_EaseType = SItweenEasy.EaseType.ET_BOUNCE;
        ease.m_LoopType = SItweenEasy.LoopType.LT_PINGPONG;
        ease.m_TimeToFinish = 3f;
    }
}
