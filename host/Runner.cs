// Carries out the host's commands: taps, pointer, keys, waiting and printing the screen.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Runner
{
    /// <summary>
    /// Each frame advances the engine by exactly 1/60 s, whether or not real time is kept.
    /// </summary>
    public const float FrameTime = 1 / 60f;
    readonly bool realTime;
    readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Counts every frame run. Together with the clock, it sets when each frame is due.
    /// </summary>
    long frames;

    public Runner(bool realTime) { this.realTime = realTime; }

    /// <summary>Registers the scenes and loads the named one, or scene 0.</summary>
    public void Start(string scene)
    {
        Scenes.Register();
        Engine.LoadSceneNow(scene ?? (object)0);
    }

    public void Frames(int count)
    {
        // Stops early once a frame sets Engine.quit.
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Engine.Frame(FrameTime);
            // A key from the key command lasts one frame, because it is cleared after each frame.
            Input.keyDown = KeyCode.None;
            frames++;
            if (realTime)
            {
                // Frame n is due at n·1000/60 ms. For example, frame 120 is due at 2000 ms, so at
                // 1990 ms elapsed it sleeps 10 ms. When running behind there is no sleep, so later
                // frames catch up.
                int ahead = (int)(frames * 1000 / 60 - clock.ElapsedMilliseconds);
                if (ahead > 0) Thread.Sleep(ahead);
            }
        }
    }

    public void Execute(string line)
    {
        // Splits at the first space into the command and one argument; a blank line does nothing.
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "click": Tap(arg, "click"); break;
            case "down": Tap(arg, "down"); break;
            case "up": Tap(arg, "up"); break;
            case "mouse":
                var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
                break;
            // Only escape is understood; any other key still passes a frame below.
            case "key": if (arg == "escape") Input.keyDown = KeyCode.Escape; break;
            // Seconds become frames, rounded: wait 0.5 runs 30 frames.
            case "wait": Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60)); break;
            case "show": Console.Write(Show()); break;
            // quit returns before the extra frame below.
            case "quit": Engine.quit = true; return;
            default: Console.WriteLine("unknown command: " + line); return;
        }
        // Input is taken once a frame: one frame passes after each tap, pointer move or key.
        if (parts[0] != "wait" && parts[0] != "show") Frames(1);
    }

    /// <summary>An active object by its name or path.</summary>
    public static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Builds the full path from the root down, e.g. MainMenu/PlayBtn/Label.
    /// </summary>
    static string Path(GameObject g) => g.transform.parent ? Path(g.transform.parent.gameObject) + "/" + g.name : g.name;

    /// <summary>A tap goes to the Button, else the EventTrigger, else OnMouseDown.</summary>
    public static void Tap(string name, string kind)
    {
        // Only active objects are found, so a tap on an inactive panel prints a message instead.
        var g = Find(name);
        if (!g) { Console.WriteLine("no active object " + name); return; }
        var button = g.GetComponent<Button>();
        var trigger = g.GetComponent<EventTrigger>();
        // Only click goes to a Button, and a disabled Button takes the click without acting. Down
        // and up skip straight to the EventTrigger.
        if (kind == "click" && button) { if (button.enabled) button.onClick?.Invoke(); }
        else if (trigger) { if (trigger.enabled) (kind == "click" ? trigger.click : kind == "down" ? trigger.down : trigger.up)?.Invoke(); }
        else if (kind == "click")
            foreach (var mb in g.GetComponents<MonoBehaviour>()) Engine.Send(mb, "OnMouseDown");
    }

    /// <summary>The scene's name, then each active object that shows something.</summary>
    public static string Show()
    {
        var s = new StringBuilder("scene " + Engine.sceneName + "\n");
        foreach (var g in Engine.ActiveObjects())
        {
            string what = null;
            var text = g.GetComponent<Text>(); var mesh = g.GetComponent<TextMesh>(); var image = g.GetComponent<Image>();
            var raw = g.GetComponent<RawImage>(); var sprite = g.GetComponent<SpriteRenderer>();
            // Rich-text tags are stripped and newlines written as \n, so each object stays on one
            // line.
            if (text && text.enabled) what = "text \"" + Regex.Replace(text.text ?? "", "<[^>]*>", "").Replace("\n", "\\n") + "\"" + Alpha(text.color);
            else if (mesh) what = "text \"" + mesh.text + "\"" + Alpha(new Color(1, 1, 1, mesh.color.a * mesh.rendererColor.a));
            else if (image && image.enabled) what = "image " + (image.sprite ? image.sprite.name : "-") + (image.fillAmount < 1 ? $" fill {image.fillAmount:0.00}" : "") + Alpha(image.color);
            else if (raw && raw.enabled) what = "picture " + (raw.texture ? (raw.texture.name ?? "") + $" {raw.texture.width}x{raw.texture.height}" : "-");
            else if (sprite && sprite.enabled) what = "sprite " + (sprite.sprite ? sprite.sprite.name : "-") + Alpha(sprite.color);
            // Objects with zero x or y scale, such as the closed sound buttons, are left out.
            if (what == null || g.transform.lossyScale.x == 0 || g.transform.lossyScale.y == 0) continue;
            var p = g.transform.position;
            s.Append(FormattableString.Invariant($"{Path(g)} ({p.x:0.##},{p.y:0.##}) {what}\n"));
        }
        return s.ToString();
    }

    /// <summary>
    /// Alpha is printed only below 1; an opaque grey prints as grey, and any other colour prints
    /// nothing.
    /// </summary>
    static string Alpha(Color c) => c.a < 1 ? FormattableString.Invariant($" alpha {c.a:0.00}") : c == Color.gray ? " grey" : "";
}
