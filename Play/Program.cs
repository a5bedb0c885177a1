/*
 * Runs the game as a text console. The constructor resets the host, installs the scene composer
 * and prefabs, loads the first scene and runs one frame. Main then feeds each line of standard
 * input to Command until quit, end of input or a quit request from the game. Commands become
 * presses, releases or key events followed by host frames, and show prints the active scene and
 * each object that draws a visible sprite or text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: composes scene 0 and reads commands, one a line, doing the host's part - frames,
/// input, and the printout of what the screen shows.
/// </summary>
public sealed class Player
{
    readonly TextWriter output;

    /// <summary>Starts scene 0; on a phone, presses are touches and Escape is the back key.</summary>
    public Player(TextWriter output, TextWriter log, string saveFolder, bool phone = false)
    {
        // Invariant culture keeps parsed wait values and printed numbers the same on every machine
        // locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        this.output = output;
        Host.Reset(output, log, saveFolder);
        if (phone)
        {
            SystemInfo.deviceType = DeviceType.Handheld;
            Application.platform = RuntimePlatform.Android;
        }
        // The composer and prefabs come before the first load because the scene builders read the
        // tutorial pages and leaves that Scenes.Prefabs creates.
        Host.Composer = Scenes.Compose;
        Host.Build(Scenes.Prefabs);
        Host.LoadFirstScene();
        Host.Frame();
    }

    public bool Ended { get { return Host.QuitRequested; } }

    public static int Main(string[] args)
    {
        int at = Array.IndexOf(args, "--save");
        string save = at >= 0 && at + 1 < args.Length ? args[at + 1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "play-save");
        var player = new Player(Console.Out, Console.Error, save, args.Contains("--phone"));
        string line;
        while (!player.Ended && (line = Console.ReadLine()) != null)
            if (!player.Command(line)) break;
        return 0;
    }

    /// <summary>Runs one command; false once the program should end.</summary>
    public bool Command(string line)
    {
        // At most two parts are kept, so "tap Start Button" gives verb "tap" and argument "Start
        // Button", and names with spaces still match.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string arg = words.Length > 1 ? words[1].Trim() : null;
        switch (verb)
        {
            case "": break;
            case "quit": return false;
            case "wait":
                if (arg == null || !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) goto default;
                // Sixty frames stand for one second: "wait 0.5" rounds 30 to 30 frames, and a zero
                // or negative value runs none; the loop also stops if the game quits.
                for (int i = (int)Math.Round(seconds * 60); i > 0 && !Ended; i--) Host.Frame();
                break;
            case "tap":
            case "down":
                // The first object in Host.Objects with this exact name and a BoxCollider2D is
                // chosen, so of several objects sharing a name, such as the gates, only the first
                // can be pressed.
                GameObject target = arg == null ? null : Host.Objects().FirstOrDefault(g => g.name == arg && g.GetComponent<BoxCollider2D>() != null);
                if (target == null || Camera.main == null) { output.WriteLine("no such object " + arg); break; }
                Input.Press(Camera.main.WorldToScreenPoint(Host.ColliderCentre(target.GetComponent<BoxCollider2D>())));
                Host.Frame();
                // tap releases after one frame and runs a second one; down keeps the press held
                // until an up command.
                if (verb == "tap") { Input.Release(); Host.Frame(); }
                break;
            case "up":
                Input.Release();
                Host.Frame();
                break;
            case "key":
                if (arg == null || !Enum.TryParse(arg, out KeyCode key)) goto default;
                Input.Key(key);
                Host.Frame();
                break;
            case "show":
                Show();
                break;
            default:
                output.WriteLine("no such command");
                break;
        }
        return !Ended;
    }

    /// <summary>The screen: the scene, then each active object with an enabled sprite or a text.</summary>
    void Show()
    {
        output.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject g in Host.Objects())
        {
            var line = new StringBuilder();
            SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
            if (sr != null && sr.enabled && sr.sprite != null && sr.color.a > 0) line.Append(" sprite=" + sr.sprite.name);
            MeshRenderer mesh = g.GetComponent<MeshRenderer>();
            string text = g.GetComponent<UnityEngine.UI.Text>()?.text;
            TextMeshPro tmp = g.GetComponent<TextMeshPro>();
            // A visible TextMeshPro whose MeshRenderer is absent or enabled replaces any UI Text
            // string, so text hidden through its MeshRenderer or zero alpha is not printed.
            if (tmp != null && tmp.color.a > 0 && (mesh == null || mesh.enabled)) text = tmp.text;
            if (!string.IsNullOrEmpty(text)) line.Append(" text=\"" + text.Replace("\n", "\\n") + "\"");
            if (line.Length == 0) continue;
            Vector3 p = g.transform.position;
            // Positions are rounded to whole units, for example (-110.4, 240.6) prints as (-110,
            // 241).
            output.WriteLine(g.name + " (" + Math.Round(p.x) + ", " + Math.Round(p.y) + ")" + line);
        }
    }
}
