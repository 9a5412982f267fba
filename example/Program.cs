using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity player's part. It registers the scenes, loads the garage, then reads
/// commands from standard input, one a line, passes them on as a player's touches and runs frames
/// so that they take effect.
/// </summary>
public static class Program
{
    static readonly FieldInfo viewObjectField =
        typeof(ViewMono).GetField("ViewObject", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// When each shown view's ViewObject was seen to appear, so the most recent one wins a name
    /// that several views share.
    /// </summary>
    static readonly Dictionary<GameObject, int> shownAt =
        new Dictionary<GameObject, int>(ReferenceEqualityComparer.Instance);
    static int shownCount;

    public static int Main(string[] args)
    {
        Boot(args);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null && Execute(line))
        {
        }
        return 0;
    }

    /// <summary>
    /// Seeds Random (--seed N, default 1), registers the scenes and loads the garage.
    /// </summary>
    public static void Boot(string[] args)
    {
        int seed = 1;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--seed")
            {
                seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
            }
        }
        UnityEngine.Random.InitState(seed);
        Scenes.Register();
        EngineHost.LoadFirstScene();
        Frames(5);
    }

    /// <summary>
    /// Carries out one command line; false on quit.
    /// </summary>
    public static bool Execute(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        if (words[0] == "quit")
        {
            return false;
        }
        try
        {
            Command(words);
        }
        catch (FormatException)
        {
            Console.WriteLine("bad number: " + line);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return true;
    }

    static void Command(string[] w)
    {
        string arg = w.Length > 1 ? w[1] : null;
        GameObject target;
        switch (w[0])
        {
            case "show" when w.Length == 1:
                Show();
                return;
            case "click" when w.Length == 2:
                if ((target = Active(arg)) != null)
                {
                    EngineHost.PointerDown(target);
                    EngineHost.PointerUp(target);
                    Button button = target.GetComponent<Button>();
                    if (button != null && button.interactable)
                    {
                        button.onClick.Invoke();
                    }
                    else if (button != null)
                    {
                        Console.WriteLine("not interactable " + arg);
                    }
                }
                break;
            case "down" when w.Length == 2:
                if ((target = Active(arg)) != null)
                {
                    EngineHost.PointerDown(target);
                }
                break;
            case "up" when w.Length == 2:
                if ((target = Active(arg)) != null)
                {
                    EngineHost.PointerUp(target);
                }
                break;
            case "pick" when w.Length == 3:
                if ((target = Active(arg)) != null)
                {
                    Dropdown drop = target.GetComponent<Dropdown>();
                    if (drop == null)
                    {
                        Console.WriteLine("no dropdown " + arg);
                        return;
                    }
                    drop.value = int.Parse(w[2], CultureInfo.InvariantCulture);
                }
                break;
            case "tilt" when w.Length == 2:
                Input.acceleration = new Vector3(Number(arg), 0, 0);
                break;
            case "tap" when w.Length == 3:
                EngineHost.Tap(Number(arg), Number(w[2]));
                break;
            case "app" when arg == "pause" || arg == "resume":
                EngineHost.Broadcast("OnApplicationPause", arg == "pause");
                break;
            case "wait" when w.Length == 2:
                EngineHost.Run(Math.Max(Number(arg), 0.02f));
                Frames(0);
                return;
            default:
                Console.WriteLine("unknown command: " + string.Join(" ", w));
                return;
        }
        Frames(1);
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Runs frames; when the last one ended by loading a scene, one more, so the new scene's
    /// objects have started.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count && !EngineHost.QuitRequested; i++)
        {
            EngineHost.Frame();
        }
        if (Time.timeSinceLevelLoad == 0 && !EngineHost.QuitRequested)
        {
            EngineHost.Frame();
        }
        Track();
    }

    /// <summary>
    /// The live views, each with its ViewObject.
    /// </summary>
    static IEnumerable<(ViewMono view, GameObject viewObject)> Views() =>
        UnityEngine.Object.FindObjectsOfType<ViewMono>()
            .Select(v => (v, (GameObject)viewObjectField.GetValue(v)))
            .Where(p => p.Item2 != null);

    static void Track()
    {
        foreach (GameObject gone in shownAt.Keys.Where(k => k == null || !k.activeInHierarchy).ToList())
        {
            shownAt.Remove(gone);
        }
        foreach (var (_, viewObject) in Views())
        {
            if (viewObject.activeInHierarchy && !shownAt.ContainsKey(viewObject))
            {
                shownAt[viewObject] = ++shownCount;
            }
        }
    }

    static int ShownAt(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (shownAt.TryGetValue(t.gameObject, out int n))
            {
                return n;
            }
        }
        return 0;
    }

    static IEnumerable<GameObject> Tree(Transform t)
    {
        yield return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
        {
            foreach (GameObject go in Tree(t.GetChild(i)))
            {
                yield return go;
            }
        }
    }

    /// <summary>
    /// The active object of that name; of several, the one in the view shown last.
    /// </summary>
    static GameObject Active(string name)
    {
        GameObject found = EngineHost.RootObjects.ToList().SelectMany(r => Tree(r.transform))
            .Where(go => go.name == name && go.activeInHierarchy)
            .OrderByDescending(ShownAt).FirstOrDefault();
        if (found == null)
        {
            Console.WriteLine("no active object " + name);
        }
        return found;
    }

    /// <summary>
    /// The scene, each shown view (oldest first) with its visible texts and buttons, the countdown,
    /// the last tip and the GUI drawn in the last frame.
    /// </summary>
    static void Show()
    {
        Track();
        Console.WriteLine("scene: " + EngineHost.ActiveSceneName);
        string tip = null;
        foreach (var (view, viewObject) in Views().Where(p => p.viewObject.activeInHierarchy)
            .OrderBy(p => ShownAt(p.viewObject)))
        {
            Console.WriteLine(view.GetType().Name + ": " + Describe(viewObject));
            if (view is TipView)
            {
                tip = viewObject.GetComponentInChildren<Text>().text;
            }
        }
        foreach (UIGameStart countdown in UnityEngine.Object.FindObjectsOfType<UIGameStart>())
        {
            Console.WriteLine("UIGameStart: " + Describe(countdown.gameObject));
        }
        if (tip != null)
        {
            Console.WriteLine("tip: " + Flat(tip));
        }
        foreach (string gui in EngineHost.GuiDrawn)
        {
            Console.WriteLine("gui: " + Flat(gui));
        }
    }

    /// <summary>
    /// "txtA=1 dropB=0 | buttons: btnA btnB(disabled) | images: imgPanel imgBar=0.5", visible ones
    /// only; an image shows its fill when it is not full.
    /// </summary>
    static string Describe(GameObject root)
    {
        IEnumerable<string> texts = root.GetComponentsInChildren<Text>().Select(t => t.name + "=" + Flat(t.text))
            .Concat(root.GetComponentsInChildren<Dropdown>().Select(d => d.name + "=" + d.value));
        IEnumerable<string> buttons = root.GetComponentsInChildren<Button>()
            .Select(b => b.name + (b.interactable ? "" : "(disabled)"));
        IEnumerable<string> images = root.GetComponentsInChildren<Image>().Where(i => i.name.StartsWith("img"))
            .Select(i => i.name + (i.fillAmount < 1 ? "=" + Fill(i.fillAmount) : ""));
        return string.Join(" ", texts) + " | buttons: " + string.Join(" ", buttons)
            + " | images: " + string.Join(" ", images);
    }

    static string Fill(float f) => f.ToString("0.###", CultureInfo.InvariantCulture);

    static string Flat(string s) => (s ?? "").Replace("\r", "").Replace("\n", "\\n");
}
