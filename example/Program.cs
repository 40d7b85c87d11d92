// Starts the game on the engine stand-in: builds the scene "master" and runs frames, reading one
// command a line from standard input. Coordinates are screen pixels from the top left.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AssemblyCSharp;
using UnityEngine;

public class Game
{
    public const string Commands = "frames N | click X Y | drag X1 Y1 X2 Y2 | touch X Y [N] | swipe X1 Y1 X2 Y2 | key NAME | axis NAME V | tilt X Y Z | trigger OBJECT OTHER | collide OBJECT OTHER | send OBJECT METHOD [TEXT] | pause | resume | screen | inspect OBJECT | quit";

    readonly TextWriter output;

    public Game(string saveFolder, TextWriter output)
    {
        this.output = output;
        // Scenes are registered before "master" loads, and the save folder is set before any scene
        // object runs.
        EngineHost.Reset();
        // CreateDirectory also accepts a folder that already exists; FullName makes the path
        // absolute.
        EngineHost.persistentDataPath = Directory.CreateDirectory(saveFolder).FullName;
        Scenes.Register();
        EngineHost.LoadScene("master");
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            EngineHost.Frame();
    }

    /// <summary>Runs one command; false once the game has quit.</summary>
    public bool Run(string line)
    {
        // Runs of spaces count as one, so a blank line runs nothing.
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return true;
        // Invariant culture, so "1.5" reads the same in every locale. A missing word throws
        // IndexOutOfRangeException and a bad number FormatException; neither is an
        // ArgumentException, so Main does not catch them.
        Func<int, float> f = i => float.Parse(w[i], System.Globalization.CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "frames":
                Frames(int.Parse(w[1]));
                break;
            case "click":
                // Pressed for one frame and released for the next, so the game sees both the press
                // and the release.
                EngineHost.mousePosition = new Vector2(f(1), f(2));
                EngineHost.mouseButton = true;
                Frames(1);
                EngineHost.mouseButton = false;
                Frames(1);
                break;
            case "drag":
                EngineHost.mouseButton = true;
                // Eleven positions, i from 0 to 10, one frame each with the button held. Drag 0 0
                // 100 0 moves 10 pixels a frame.
                for (int i = 0; i <= 10; i++)
                {
                    EngineHost.mousePosition = new Vector2(f(1) + (f(3) - f(1)) * i / 10, f(2) + (f(4) - f(2)) * i / 10);
                    Frames(1);
                }
                EngineHost.mouseButton = false;
                Frames(1);
                break;
            case "touch":
                // The touch is held N frames (1 by default), then one frame with no touch so the
                // lift is seen.
                EngineHost.touches.Add(new Vector2(f(1), f(2)));
                Frames(w.Length > 3 ? int.Parse(w[3]) : 1);
                EngineHost.touches.Clear();
                Frames(1);
                break;
            case "swipe":
                // Six positions, i from 0 to 5. Clearing first keeps a single finger down.
                for (int i = 0; i <= 5; i++)
                {
                    EngineHost.touches.Clear();
                    EngineHost.touches.Add(new Vector2(f(1) + (f(3) - f(1)) * i / 5, f(2) + (f(4) - f(2)) * i / 5));
                    Frames(1);
                }
                EngineHost.touches.Clear();
                Frames(1);
                break;
            case "key":
                // Lower-cased, so Escape and escape are the same key.
                EngineHost.keys.Add(w[1].ToLowerInvariant());
                Frames(1);
                EngineHost.keys.Clear();
                Frames(1);
                break;
            case "axis":
                // axis and tilt run no frame, and the value stays until it is set again.
                EngineHost.axes[w[1]] = f(2);
                break;
            case "tilt":
                // One acceleration sample, replacing any earlier one.
                EngineHost.acceleration.Clear();
                EngineHost.acceleration.Add(new Vector3(f(1), f(2), f(3)));
                break;
            case "trigger":
            case "collide":
                // As physics would: only between active objects, and a trigger only between enabled colliders.
                GameObject target = Find(w[1]), other = Find(w[2]);
                if (!target.activeInHierarchy || !other.activeInHierarchy)
                    break;
                if (w[0] == "collide")
                    target.SendMessage("OnCollisionEnter", new Collision { gameObject = other });
                else if (target.collider.enabled && other.collider.enabled)
                    target.SendMessage("OnTriggerEnter", other.collider);
                break;
            case "send":
                // The words after the method are joined by single spaces. With no words the
                // argument is null.
                Find(w[1]).SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                break;
            case "pause":
                EngineHost.ApplicationPause(true);
                break;
            case "resume":
                EngineHost.ApplicationPause(false);
                break;
            case "screen":
                Screen();
                break;
            case "inspect":
                Inspect(Find(w[1]));
                break;
            case "quit":
                EngineHost.ApplicationQuit();
                return false;
            default:
                output.WriteLine("commands: " + Commands);
                break;
        }
        return true;
    }

    /// <summary>Any live object by name, active or not.</summary>
    static GameObject Find(string name)
    {
        // If names repeat, the first match is used.
        GameObject go = EngineHost.Live().FirstOrDefault(g => g.name == name);
        if (go == null)
            throw new ArgumentException("no object " + name);
        return go;
    }

    /// <summary>The scene, the game state and what the last frame drew, sprites by their GUI data name.</summary>
    void Screen()
    {
        GameObject global = GameObject.Find("GlobalMain");
        GlobalMain gM = global != null ? global.GetComponent<GlobalMain>() : null;
        // Coins print as 0 when there is no GlobalMain or it has no game data yet.
        output.WriteLine("scene {0} state {1} coins {2}", Application.loadedLevelName, GameNavigation.CurrentState, gM != null && gM.mGameData != null ? gM.PlayerCoins : 0);
        Dictionary<string, string> sprites = new Dictionary<string, string>();
        foreach (var table in new[] { GUIDataManager.srGUIa, GUIDataManager.srGUIb, GUIDataManager.srGUI, GUIDataManager.srGUI2, GUIDataManager.srGUI3 })
            foreach (var sprite in table ?? new Dictionary<string, GUIBounds>())
                sprites[sprite.Value.Left + "," + sprite.Value.Top] = sprite.Key;
        // This is the scale of the 1024x768 layout: 2 at 2048x1536, and 0.78125 at 1024x600.
        float aspect = Math.Min(UnityEngine.Screen.width / 1024f, UnityEngine.Screen.height / 768f);
        // Areas with no width or height are left out.
        foreach (GUIDrawn d in EngineHost.drawn.Where(d => d.area.width > 0 && d.area.height > 0))
        {
            string sprite;
            string what = d.text;
            // A sprite is drawn with its sheet shifted by its place, scaled by the aspect, or by the zoom too.
            if (string.IsNullOrEmpty(what))
                what = sprites.TryGetValue(Math.Round(-d.rect.x / aspect) + "," + Math.Round(-d.rect.y / aspect), out sprite)
                    || sprites.TryGetValue(Math.Round(-d.rect.x * 1024 / d.rect.width) + "," + Math.Round(-d.rect.y * 1024 / d.rect.width), out sprite) ? sprite : "(blank)";
            else if (d.kind != "texture")
                what = "\"" + what + "\"";
            output.WriteLine("  {0} {1} {2}", d.kind, what, d.area);
        }
    }

    /// <summary>An object's transform and its components' public fields.</summary>
    void Inspect(GameObject go)
    {
        Transform t = go.transform;
        output.WriteLine("{0} tag {1} active {2} position {3} rotation {4} scale {5}", go.name, go.tag, go.activeInHierarchy, t.position, t.eulerAngles, t.localScale);
        // true takes in inactive children as well, but the filter keeps only this object's own
        // components.
        foreach (Component c in go.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == go && !(c is Transform)))
        {
            // Fields declared on Component itself are left out.
            IEnumerable<string> fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(fi => fi.DeclaringType != typeof(Component)).Select(fi => fi.Name + "=" + Show(fi.GetValue(c)));
            output.WriteLine("  {0}{1} {2}", c.GetType().Name, c is Behaviour && !((Behaviour)c).enabled ? " (disabled)" : "", string.Join(" ", fields));
        }
    }

    static string Show(object value)
    {
        if (value is UnityEngine.Object)
            return ((UnityEngine.Object)value) ? ((UnityEngine.Object)value).name : "null";
        // Strings are IEnumerable too, but they print whole rather than char by char.
        if (value is IEnumerable && !(value is string))
            return "[" + string.Join(",", ((IEnumerable)value).Cast<object>().Select(Show)) + "]";
        return value == null ? "null" : value.ToString();
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        // With no argument the save folder is the current directory.
        Game game = new Game(args.Length > 0 ? args[0] : Directory.GetCurrentDirectory(), Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!game.Run(line))
                    return;
            }
            catch (ArgumentException e)
            {
                // A name that no live object has: say so and read the next command.
                Console.WriteLine(e.Message);
            }
        }
        // End of input quits as if quit were typed, so the quit handling still runs.
        game.Run("quit");
    }
}
