// The host's part: typed commands, one a line, that stand for a player's touches and an editor's
// scene switch; `show` prints an object's state.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The pointer's last position, kept between commands so that move can glide on from wherever down,
/// tap or an earlier move left it.
/// </summary>
public static class Commands
{
    static Vector2 pointer;

    // Starts a run at scene 0, the way the player opens the game.
    public static void Start(string prefsPath)
    {
        Host.Reset();
        Scenes.Setup(prefsPath);
        Host.LoadScene(Scenes.BuildList[0]);
    }

    /// <summary>
    /// The first word picks the command and the rest, joined back with single spaces, is the object
    /// name, so a name typed with double spaces is looked up with single ones. Blank lines and
    /// lines starting with # do nothing.
    /// </summary>
    public static void Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string name = string.Join(" ", words.Skip(1));
        // Parses word i with the invariant culture, so 0.5 is read the same on any machine. A
        // missing or non-numeric word throws here.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "tap": Tap(name); break;
            case "down":
                if (PointAt(name)) Step(Host.Press);
                break;
            case "move":
                var from = pointer;
                // The optional third number is seconds, at 60 frames a second. For example, move 4
                // 2 0.5 gives 30 steps. Without it there is one step straight to the target.
                int steps = Math.Max(1, (int)Math.Round((words.Length > 3 ? Number(3) : 0) * 60));
                for (int i = 1; i <= steps; i++)
                    Step(() => Host.PointerTo(pointer = from + (new Vector2(Number(1), Number(2)) - from) * ((float)i / steps)));
                break;
            case "up": Step(Host.Release); break;
            case "touch":
                var target = Find(name);
                // An object that is found gets its touch and a frame, then one more frame below. A
                // missing object still costs that one frame.
                if (target != null) Step(() => Host.Touch(target.transform.position));
                Host.Frame();
                break;
            // The key name must match a KeyCode member exactly, or Enum.Parse throws.
            case "key": Step(() => Host.Key(Enum.Parse<KeyCode>(name))); break;
            case "wait": Host.Wait(Number(1)); break;
            case "show": Show(name); break;
            // The scene change happens through SceneManager, and one frame follows it.
            case "scene": Step(() => SceneManager.LoadScene(name)); break;
            case "quit": Host.QuitRequested = true; break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    /// <summary>
    /// Advances one frame after each input, so the game handles it before the next command is read.
    /// </summary>
    static void Step(Action input)
    {
        input();
        Host.Frame();
    }

    /// <summary>
    /// GameObject.Find only sees active objects, so commands that point, tap or touch cannot reach
    /// hidden ones. On a miss it prints a note and returns null.
    /// </summary>
    static GameObject Find(string name)
    {
        var go = GameObject.Find(name);
        if (go == null) Console.WriteLine("no active object " + name);
        return go;
    }

    /// <summary>
    /// Moves the pointer to the object's world x and y, dropping z. On a miss, down neither presses
    /// nor runs a frame.
    /// </summary>
    static bool PointAt(string name)
    {
        var go = Find(name);
        if (go != null) Host.PointerTo(pointer = go.transform.position);
        return go != null;
    }

    // A UI Button is clicked; anything else is pressed and released under the pointer.
    static void Tap(string name)
    {
        // A Button is clicked only while enabled and interactable, but a frame runs either way.
        // Other objects get a press and a release, one frame each.
        var go = Find(name);
        var button = go?.GetComponent<UnityEngine.UI.Button>();
        if (button != null)
        {
            if (button.enabled && button.interactable) button.onClick.Invoke();
            Host.Frame();
        }
        else if (go != null)
        {
            Host.PointerTo(pointer = go.transform.position);
            Step(Host.Press);
            Step(Host.Release);
        }
    }

    static void Show(string name)
    {
        // Uses Host.FindAny instead of the active-only lookup that the touch commands use.
        var go = Host.FindAny(name);
        if (go == null)
        {
            Console.WriteLine("no object " + name);
            return;
        }
        var t = go.transform;
        Console.WriteLine(name + ": active " + go.activeInHierarchy + ", position " + t.position + ", scale " + t.localScale + ", rotation " + t.rotation + ", children " + t.childCount);
        foreach (var c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            // Lists every public instance field, then every public property that is not declared
            // on Component or UnityEngine.Object and takes no index.
            var values = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => (f.Name, f.GetValue(c)))
                .Concat(c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object) && p.GetIndexParameters().Length == 0)
                    .Select(p => (p.Name, p.GetValue(c))));
            if (c is Animator a)
                values = values.Append(("state", a.runtimeAnimatorController.animationClips.Select(k => k.name).FirstOrDefault(k => a.GetCurrentAnimatorStateInfo(0).IsName(k)) ?? "Idle"));
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", values.Where(v => Shown(v.Item2)).Select(v => v.Item1 + " " + Text(v.Item2))));
        }
    }

    /// <summary>
    /// Keeps nulls, value types, strings and Unity objects, so arrays, lists and other references
    /// are left out of the line.
    /// </summary>
    static bool Shown(object v) => v == null || v is ValueType || v is string || v is UnityEngine.Object;

    /// <summary>
    /// A Unity object that compares equal to null prints none, other objects print their name, and
    /// floats keep up to three decimals (1.23456 gives 1.235).
    /// </summary>
    static string Text(object v) => v is UnityEngine.Object o ? (o == null ? "none" : o.name) : v is float f ? f.ToString("0.###", CultureInfo.InvariantCulture) : v?.ToString() ?? "none";
}
