/*
 * The start: plays Unity's part for the game on the engine stand-in. It registers the scenes, loads
 * one (Intro by default), then runs frames of Engine.FrameTime and reads one command a line:
 *   wait SECONDS | click NAME | toggle NAME on|off | tap NAME | tap X Y | key NAME | drag NAME X | show | quit
 * Usage: dotnet run --project host [--scene NAME] [--seed N]
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--scene"), s = Array.IndexOf(args, "--seed");
        Start(i >= 0 ? args[i + 1] : "Intro", s >= 0 ? int.Parse(args[s + 1]) : (int?)null);
        // The first frames run before the player can act, until one passes without a scene change.
        for (string scene = null; scene != Engine.CurrentScene; Engine.Step())
            scene = Engine.CurrentScene;
        string line, answer = "";
        while (!Engine.QuitRequested && answer != null && (line = Console.ReadLine()) != null)
        {
            try
            {
                answer = Command(line);
            }
            catch (Exception e)
            {
                // As Unity logs an exception from a script, and the game goes on.
                answer = "Exception: " + e.Message;
            }
            if (!string.IsNullOrEmpty(answer))
                Console.WriteLine(answer);
        }
    }

    // As a process start: resets the engine and the profile in memory, registers the scenes and loads
    // Intro; another scene is loaded once Intro has booted the game (profile, managers) and opened the
    // main menu.
    public static void Start(string scene = "Intro", int? seed = null)
    {
        Engine.Reset();
        new SGamePackageSave().setSave(new SGamePackageSave());
        Scenes.RegisterAll();
        if (seed.HasValue)
            UnityEngine.Random.InitState(seed.Value);
        SceneManager.LoadScene("Intro");
        for (int i = 0; scene != "Intro" && Engine.CurrentScene == "Intro" && i < 30; i++)
            Engine.Step();
        if (scene != "Intro" && Engine.CurrentScene != scene)
            SceneManager.LoadScene(scene);
    }

    // Runs one command (an input takes one frame); gives what to print, or null for quit.
    public static string Command(string line)
    {
        string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        KeyCode key;
        switch (a.Length == 0 ? "" : a[0] + (a.Length > 1 ? "" : "!"))
        {
            case "":
                return "";
            case "wait":
                Engine.Run(Number(a[1]));
                return "";
            case "show!":
                return Show();
            case "quit!":
                return null;
            case "click":
                Button button = Find<Button>(a[1]);
                if (button == null)
                    return "no button " + a[1] + " can be pressed";
                button.onClick.Invoke();
                break;
            case "toggle":
                Toggle toggle = Find<Toggle>(a[1]);
                if (toggle == null || a.Length < 3)
                    return "no toggle " + a[1] + " can be pressed";
                toggle.isOn = a[2] == "on";
                break;
            case "tap":
                if (a.Length > 2 && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    && float.TryParse(a[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                    Engine.Tap(new Vector2(x, y));
                else
                {
                    GameObject target = Find(a[1], Visible) ?? Find(a[1], o => true);
                    if (target == null)
                        return "nothing named " + a[1];
                    Engine.Tap(ScreenPoint(target));
                    Button tapped = target.GetComponent<Button>();
                    if (tapped != null && Pressable(tapped))
                        tapped.onClick.Invoke();
                }
                break;
            case "key":
                if (!Enum.TryParse(a[1], true, out key))
                    return "no key " + a[1];
                Engine.PressKey(key);
                break;
            case "drag":
                GameObject dragged = Find(a[1], o => true);
                if (dragged == null || a.Length < 3)
                    return "nothing named " + a[1];
                Engine.Drag(dragged, Number(a[2]));
                break;
            default:
                return "unknown command: " + line;
        }
        Engine.Step();
        return "";
    }

    // The loaded scene and what a player sees: texts, buttons (their texts, or their sprite) and
    // whether they can be pressed, toggles, birds and objects with their screen point, open popups,
    // the music playing.
    public static string Show()
    {
        StringBuilder text = new StringBuilder("scene " + Engine.CurrentScene);
        foreach (GameObject go in Engine.Objects.Where(Visible))
        {
            Selectable selectable = go.GetComponent<Selectable>();
            Text label = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            SPopups popup = go.GetComponent<SPopups>();
            string texts = string.Join(" / ", go.GetComponentsInChildren<Text>().Where(t => t.text.Length > 0).Select(t => t.text));
            if (texts.Length == 0 && image != null && image.sprite != null)
                texts = image.sprite.name;
            if (selectable is Toggle)
                text.Append("\n  toggle " + go.name + " [" + texts + "] " + (((Toggle)selectable).isOn ? "on" : "off"));
            else if (selectable != null)
                text.Append("\n  button " + go.name + " [" + texts + "] " + (Pressable(selectable) ? "pressable" : "locked"));
            else if (label != null && label.text.Length > 0 && !InSelectable(go.transform.parent))
                text.Append("\n  " + go.name + ": " + label.text);
            if (go.layer == LayerMask.NameToLayer("birds") || go.GetComponent<Renderer>() != null || go.GetComponent<EventTrigger>() != null)
            {
                Vector3 p = ScreenPoint(go);
                float scale = go.transform.localScale.x;
                text.Append("\n  " + (go.layer == 8 ? "bird " : "object ") + go.name + " at " + (int)p.x + " " + (int)p.y
                    + (scale == 1f ? "" : " scale " + scale.ToString("0.##", CultureInfo.InvariantCulture)));
            }
            if (popup != null && Visible(popup.m_Popup))
                text.Append("\n  popup " + go.name + " open");
        }
        foreach (AudioSource music in Engine.Objects.SelectMany(o => o.GetComponents<AudioSource>()))
            if (music.loop && music.isPlaying && music.clip != null)
                text.Append("\n  music " + music.clip.name);
        return text.ToString();
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // The first active object of that name (or its clone) that passes the test.
    static GameObject Find(string name, Func<GameObject, bool> test)
    {
        return Engine.Objects.FirstOrDefault(o => (o.name == name || o.name == name + "(Clone)") && o.activeInHierarchy && test(o));
    }

    static bool InSelectable(Transform t)
    {
        return t != null && (t.GetComponent<Selectable>() != null || InSelectable(t.parent));
    }

    static T Find<T>(string name) where T : Selectable
    {
        GameObject go = Find(name, o => o.GetComponent<T>() != null && Pressable(o.GetComponent<T>()));
        return go == null ? null : go.GetComponent<T>();
    }

    // Where the object shows, in screen pixels (z: depth before the camera): an overlay canvas
    // (scale 1) is in pixels already; anything else goes through the main camera.
    public static Vector3 ScreenPoint(GameObject go)
    {
        Transform root = go.transform.root;
        if (root.GetComponent<Canvas>() != null && root.localScale.x == 1f)
            return go.transform.position;
        Vector3 view = Camera.main.WorldToViewportPoint(go.transform.position);
        return new Vector3(view.x * Screen.width, view.y * Screen.height, view.z);
    }

    // Active, not scaled to nothing nor in a hidden canvas group, and on screen (or in a scroll view).
    static bool Visible(GameObject go)
    {
        if (!go.activeInHierarchy)
            return false;
        bool scrolled = false;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (Mathf.Abs(t.localScale.x) < 0.01f || (group != null && group.alpha == 0f))
                return false;
            scrolled |= t.GetComponent<ScrollRect>() != null;
        }
        Vector3 p = ScreenPoint(go);
        return scrolled || (p.z >= 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height);
    }

    static bool Pressable(Selectable selectable)
    {
        return Visible(selectable.gameObject) && selectable.enabled && selectable.IsInteractable() && !Covered(selectable.gameObject);
    }

    // A press doesn't reach an object under an open popup's fade (but for the popup's own buttons),
    // nor one that a box of the tutorial's overlay masks.
    static bool Covered(GameObject go)
    {
        Vector3 p = OnCanvas(go.transform);
        foreach (GameObject other in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            SPopups popup = other.GetComponent<SPopups>();
            if (popup != null && popup.m_ImgFade != null && Visible(popup.m_ImgFade) && !Under(go, other))
                return true;
            STutorial tutorial = other.GetComponent<STutorial>();
            if (tutorial == null || Under(go, other))
                continue;
            foreach (GameObject box in new[] { tutorial.m_BoxLeft, tutorial.m_BoxUp, tutorial.m_BoxRight, tutorial.m_BoxDown })
            {
                Vector2 size = box.GetComponent<RectTransform>().sizeDelta;
                Vector3 centre = OnCanvas(box.transform);
                if (box.activeInHierarchy && Mathf.Abs(p.x - centre.x) < size.x / 2 && Mathf.Abs(p.y - centre.y) < size.y / 2)
                    return true;
            }
        }
        return false;
    }

    static bool Under(GameObject go, GameObject root)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.gameObject == root)
                return true;
        return false;
    }

    // The place on the object's canvas, in canvas units.
    static Vector3 OnCanvas(Transform t)
    {
        return t.root.InverseTransformPoint(t.position);
    }
}
