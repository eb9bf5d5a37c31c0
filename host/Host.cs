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
        string scene = "Intro";
        int? seed = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--scene")
                scene = args[i + 1];
            else if (args[i] == "--seed")
                seed = int.Parse(args[i + 1]);
        }
        Start(scene, seed);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string answer = Command(line);
            if (answer == null)
                break;
            if (answer.Length > 0)
                Console.WriteLine(answer);
        }
    }

    /// <summary>
    /// Resets the engine, registers the scenes and loads Intro. Another scene is loaded once Intro
    /// has booted the game (profile and managers) and opened the main menu.
    /// </summary>
    public static void Start(string scene = "Intro", int? seed = null)
    {
        Engine.Reset();
        Scenes.RegisterAll();
        if (seed.HasValue)
            UnityEngine.Random.InitState(seed.Value);
        SceneManager.LoadScene("Intro");
        for (int i = 0; scene != "Intro" && Engine.CurrentScene == "Intro" && i < 30; i++)
            Engine.Step();
        if (scene != "Intro" && Engine.CurrentScene != scene)
            SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Runs one command; input commands take one frame. Gives what to print ("" for nothing), or
    /// null for quit.
    /// </summary>
    public static string Command(string line)
    {
        string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
            return string.Empty;
        float x, y;
        switch (a[0] + (a.Length > 1 ? string.Empty : "!"))
        {
            case "wait":
                Engine.Run(Number(a[1]));
                return string.Empty;
            case "show!":
                return Show();
            case "quit!":
                return null;
            case "click":
                Button button = Find(a[1], o => o.GetComponent<Button>() != null && Pressable(o.GetComponent<Button>()))?.GetComponent<Button>();
                if (button == null)
                    return "no button " + a[1] + " can be pressed";
                button.onClick.Invoke();
                break;
            case "toggle":
                Toggle toggle = Find(a[1], o => o.GetComponent<Toggle>() != null && Pressable(o.GetComponent<Toggle>()))?.GetComponent<Toggle>();
                if (toggle == null || a.Length < 3)
                    return "no toggle " + a[1] + " can be pressed";
                toggle.isOn = a[2] == "on";
                break;
            case "tap":
                if (a.Length > 2 && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    && float.TryParse(a[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                {
                    Engine.Tap(new Vector2(x, y));
                    break;
                }
                GameObject target = Find(a[1], Visible) ?? Find(a[1], o => true);
                if (target == null)
                    return "nothing named " + a[1];
                Engine.Tap(ScreenPoint(target));
                Button tapped = target.GetComponent<Button>();
                if (tapped != null && Pressable(tapped))
                    tapped.onClick.Invoke();
                break;
            case "key":
                KeyCode key;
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
        return string.Empty;
    }

    /// <summary>The loaded scene and what a player sees: texts, buttons, toggles, open popups, music.</summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder("scene " + Engine.CurrentScene + "\n");
        foreach (GameObject go in Engine.Objects.ToArray())
        {
            if (!Visible(go))
                continue;
            Button button = go.GetComponent<Button>();
            Toggle toggle = go.GetComponent<Toggle>();
            Text label = go.GetComponent<Text>();
            SPopups popup = go.GetComponent<SPopups>();
            string texts = string.Join(" / ", go.GetComponentsInChildren<Text>().Where(t => t.text.Length > 0).Select(t => t.text));
            Image image = go.GetComponent<Image>();
            if (texts.Length == 0 && image != null && image.sprite != null)
                texts = image.sprite.name;
            if (button != null)
                text.AppendLine("  button " + go.name + " [" + texts + "] " + (Pressable(button) ? "pressable" : "locked"));
            else if (toggle != null)
                text.AppendLine("  toggle " + go.name + " [" + texts + "] " + (toggle.isOn ? "on" : "off"));
            else if (label != null && label.text.Length > 0 && !InSelectable(go))
                text.AppendLine("  " + go.name + ": " + label.text);
            if (go.layer == LayerMask.NameToLayer("birds") || go.GetComponent<Renderer>() != null || go.GetComponent<EventTrigger>() != null)
            {
                Vector3 p = ScreenPoint(go);
                text.AppendLine("  " + (go.layer == 8 ? "bird " : "object ") + go.name + " at " + (int)p.x + " " + (int)p.y
                    + (go.transform.localScale == Vector3.one ? string.Empty : " scale " + go.transform.localScale.x.ToString("0.##")));
            }
            if (popup != null && popup.m_Popup != null && Visible(popup.m_Popup))
                text.AppendLine("  popup " + go.name + " open");
        }
        foreach (AudioSource source in Engine.Objects.SelectMany(o => o.GetComponents<AudioSource>()))
            if (source.loop && source.isPlaying && source.clip != null)
                text.AppendLine("  music " + source.clip.name);
        return text.ToString().TrimEnd();
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>The first active object of that name (or its clone) that passes the test.</summary>
    static GameObject Find(string name, Func<GameObject, bool> test)
    {
        return Engine.Objects.FirstOrDefault(o => (o.name == name || o.name == name + "(Clone)") && o.activeInHierarchy && test(o));
    }

    static bool InSelectable(GameObject go)
    {
        for (Transform t = go.transform.parent; t != null; t = t.parent)
            if (t.GetComponent<Button>() != null || t.GetComponent<Toggle>() != null)
                return true;
        return false;
    }

    /// <summary>
    /// Where the object shows on screen, in pixels (z: depth in front of the camera). An overlay
    /// canvas (scale 1) is in pixels already; anything else goes through the main camera.
    /// </summary>
    public static Vector3 ScreenPoint(GameObject go)
    {
        Transform root = go.transform;
        while (root.parent != null)
            root = root.parent;
        Vector3 position = go.transform.position;
        if (root.GetComponent<Canvas>() != null && root.localScale.x == 1f)
            return position;
        Vector3 view = Camera.main.WorldToViewportPoint(position);
        return new Vector3(view.x * Screen.width, view.y * Screen.height, view.z);
    }

    /// <summary>
    /// Active, not scaled to nothing, not in a hidden canvas group, and on screen (or in a scroll
    /// view, where the player scrolls to it).
    /// </summary>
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
        if (!Visible(selectable.gameObject) || !selectable.enabled || !selectable.interactable)
            return false;
        for (Transform t = selectable.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && (!group.interactable || !group.blocksRaycasts))
                return false;
        }
        return true;
    }
}
