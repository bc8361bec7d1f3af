// The host's part: registers the scenes and prefabs built in code, loads the scene named on the
// command line, then runs typed commands, one a line, from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // Both the default and the current culture are made invariant, so numbers parse and print
        // with a dot on any locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        // Scenes are registered before the first load; the first argument names the scene, or Menu
        // is used.
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped; every other line is echoed with
            // "> " and run, until standard input ends.
            if (line.Length > 0 && !line.StartsWith("#"))
            {
                Console.WriteLine("> " + line);
                Run(line);
            }
        }
        return 0;
    }

    public static void Run(string line)
    {
        // Repeated spaces are collapsed. GameObject.Find looks up the named object and finds only
        // active ones, so the six commands that need it stop with a message when it is missing.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject go = w.Length > 1 ? GameObject.Find(w[1]) : null;
        if (go == null && w.Length > 1 && new[] { "click", "press", "release", "drag", "send", "show" }.Contains(w[0]))
        {
            Console.WriteLine("no active object " + w[1]);
            return;
        }
        switch (w[0])
        {
            case "wait":
                Engine.Run(Number(w[1]));
                break;
            case "click":
                // A UI button is clicked by invoking its listeners and then running one frame;
                // anything else gets a press and release at its screen point.
                if (go.GetComponent<Button>() != null)
                {
                    go.GetComponent<Button>().onClick.Invoke();
                    Engine.Frame();
                }
                else
                {
                    Engine.Press(go, Engine.ScreenPointOf(go));
                    Engine.Release(go, Engine.ScreenPointOf(go));
                }
                break;
            case "press":
                Engine.Press(go, Engine.ScreenPointOf(go));
                break;
            case "release":
                Engine.Release(go, Engine.ScreenPointOf(go));
                break;
            case "drag":
                // A press is made only when the left button is not already down, so successive
                // drag lines continue one drag. The pointer then moves to world point (x, y),
                // converted to screen space through the main camera.
                if (!Input.GetMouseButton(0))
                {
                    Engine.Press(go, Engine.ScreenPointOf(go));
                }
                Engine.MovePointer(Camera.main.WorldToScreenPoint(new Vector3(Number(w[2]), Number(w[3]))));
                break;
            case "tap":
                // tap takes a world point rather than a name; Engine.PickAt picks the object
                // there.
                Vector2 world = new Vector2(Number(w[1]), Number(w[2]));
                Vector2 screen = Camera.main.WorldToScreenPoint(world);
                GameObject target = Engine.PickAt(world);
                Engine.Press(target, screen);
                Engine.Release(target, screen);
                break;
            case "key":
                // The key name is parsed ignoring case, so "key escape" gives KeyCode.Escape.
                Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                break;
            case "send":
                go.SendMessage(w[2]);
                break;
            case "scene":
                SceneManager.LoadScene(w[1]);
                break;
            case "show":
                if (w.Length > 1)
                {
                    ShowObject(go, w[1]);
                }
                else
                {
                    foreach (GameObject o in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
                    {
                        Console.WriteLine(Describe(o));
                    }
                }
                break;
            case "data":
                // Lists GameData's public fields by reflection, then the top scores numbered from
                // 1.
                foreach (FieldInfo f in Persistence.GameData.GetType().GetFields())
                {
                    Console.WriteLine(f.Name + " = " + f.GetValue(Persistence.GameData));
                }
                int row = 0;
                foreach (Score s in Persistence.Instance.TopScores.scores)
                {
                    Console.WriteLine(string.Format("top {0}: reputation {1}, money {2}, nights {3}, victory {4}", ++row, s.reputation, s.money, s.night, s.victory));
                }
                break;
            case "set":
                FieldInfo field = Persistence.GameData.GetType().GetField(w[1]);
                // Enum fields parse ignoring case; other values are converted with the invariant
                // culture, so "2.5" sets a float field to 2.5.
                field.SetValue(Persistence.GameData, field.FieldType.IsEnum
                    ? Enum.Parse(field.FieldType, w[2], true)
                    : Convert.ChangeType(w[2], field.FieldType, CultureInfo.InvariantCulture));
                break;
            default:
                Console.WriteLine("unknown command " + w[0]);
                break;
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Builds the path from the root down, such as Game/Poor/House1 in the Neighborhood scene.
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>One line: where the object is and what it shows.</summary>
    public static string Describe(GameObject o)
    {
        string s = PathOf(o.transform) + " " + o.transform.position;
        // Each component adds at most one entry, chosen by the first case that matches. Newlines
        // in text are escaped to keep one line, fill shows only below 1 with two decimals, and a
        // sound shows only while playing.
        foreach (Component c in o.GetComponents<Component>())
        {
            switch (c)
            {
                case Text t: s += " text=\"" + t.text?.Replace("\n", "\\n") + "\""; break;
                case Image i: s += " image=" + i.color + (i.fillAmount < 1 ? " fill=" + i.fillAmount.ToString("0.00") : ""); break;
                case SpriteRenderer r: s += r.enabled ? " sprite=" + r.color : " sprite=hidden"; break;
                case Animator a: s += " animator{" + string.Join(", ", a.parameterValues.Select(p => p.Key + "=" + p.Value)) + "}"; break;
                case AudioSource a when a.isPlaying: s += " playing=" + a.clip?.name + (a.loop ? " (loop)" : ""); break;
                case ParticleSystem p: s += " particles=" + p.main.maxParticles + " rate=" + p.emission.rateOverTime.constant; break;
            }
        }
        return s;
    }

    static void ShowObject(GameObject go, string path)
    {
        Console.WriteLine(Describe(go));
        foreach (Component c in go.GetComponents<Component>())
        {
            Console.WriteLine("  " + c.GetType().Name);
            Type t = c.GetType();
            // Collects public instance fields and properties, leaving out those declared on
            // Component and Object, properties from Behaviour, and indexers. Each getter is
            // wrapped in a Func so it runs inside the try below.
            var members = t.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.DeclaringType != typeof(Component) && f.DeclaringType != typeof(UnityEngine.Object))
                .Select(f => (f.Name, (Func<object>)(() => f.GetValue(c))))
                .Concat(t.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object) && p.DeclaringType != typeof(Behaviour))
                    .Select(p => (p.Name, (Func<object>)(() => p.GetValue(c)))));
            foreach (var (name, value) in members)
            {
                string text;
                try
                {
                    text = Format(value());
                }
                catch (Exception e)
                {
                    // A getter called through reflection throws a TargetInvocationException
                    // wrapping the real error, so the inner exception's type name is printed.
                    text = "(" + (e.InnerException ?? e).GetType().Name + ")";
                }
                Console.WriteLine("    " + name + " = " + text);
            }
        }
    }

    /// <summary>
    /// A destroyed Unity object compares equal to null without being null, so it is caught before
    /// its name is read. Strings come before IEnumerable, which would otherwise list their
    /// characters; collections are formatted item by item, recursively.
    /// </summary>
    static string Format(object v) => v switch
    {
        null => "null",
        UnityEngine.Object o when o == null => "null",
        UnityEngine.Object o => o.name,
        string s => "\"" + s + "\"",
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        _ => v.ToString(),
    };
}
