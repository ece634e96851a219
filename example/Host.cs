// The host's part: what the engine player would do. It registers the scenes and prefabs, loads
// scene 0, then reads commands from standard input, one a line, until its end, when the program quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Runs the whole program; any extra arguments after the first are ignored, and input ends when
    /// ReadLine returns null at end of stream.
    /// </summary>
    public static void Main(string[] args)
    {
        // The first argument, if given, names the PlayerPrefs file; otherwise playerprefs.txt is
        // used.
        Boot(args.Length > 0 ? args[0] : "playerprefs.txt");
        string line;
        while ((line = Console.ReadLine()) != null) Command(line);
        Engine.Quit();
    }

    /// Starts the game afresh on the given PlayerPrefs file.
    public static void Boot(string prefsPath)
    {
        PlayerPrefs.Open(prefsPath);
        Scenes.Register();
        // Boot always starts from scene 0, whose builder is MainScene in Scenes.Register, and then
        // calls Engine.Frame once.
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>
    /// Returns the first MonoBehaviour on an active-in-hierarchy object whose runtime type name
    /// equals typeName exactly, or null when none matches.
    /// </summary>
    static MonoBehaviour Find(string typeName) =>
        Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g._Components)
            .OfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == typeName);

    public static void Command(string line)
    {
        // Runs of spaces collapse, so "  wait   2" reads as words "wait" and "2"; words past the
        // second are ignored.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                // The argument has the form Type.Method; for example "click
                // IntroView.OnClickedBtn_Start" finds the active IntroView and invokes that public
                // method with no arguments.
                string[] parts = arg.Split('.');
                MonoBehaviour target = Find(parts[0]);
                if (target == null) { Console.WriteLine("no active " + parts[0]); return; }
                target.GetType().GetMethod(parts[1]).Invoke(target, null);
                Engine.Frame();
                break;
            case "wait":
                // Parsing uses the invariant culture, so "0.5" reads the same whatever the
                // machine's locale.
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "pause":
                Engine.Pause(true);
                break;
            case "resume":
                Engine.Pause(false);
                break;
            case "scroll":
                var view = (SelectCharacterView)Find("SelectCharacterView");
                // Only x changes: "scroll -300" moves Content to x -300 with its y kept.
                // OnChangeValue then lets the view react as if the user had scrolled.
                view._Rtr_Content.anchoredPosition = new Vector2(float.Parse(arg, CultureInfo.InvariantCulture), view._Rtr_Content.anchoredPosition.y);
                view.OnChangeValue();
                break;
            case "screen":
                // Write, not WriteLine, because every line Screen builds already ends with a
                // newline.
                Console.Write(Screen());
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// The scene, the active objects under Canvas, the texts, the gauges and the player.
    public static string Screen()
    {
        var live = Engine.Objects.Where(g => g.activeInHierarchy).ToList();
        var s = new System.Text.StringBuilder();
        s.AppendLine("scene " + SceneManager.GetActiveScene().buildIndex);
        var canvas = live.FirstOrDefault(g => g.name == "Canvas");
        if (canvas != null)
            s.AppendLine("canvas: " + string.Join(", ", canvas.transform._Children.Select(t => t.gameObject).Where(g => g.activeSelf).Select(g => g.name)));
        // Texts with an empty string are left out, so blank labels add no lines.
        foreach (var text in live.SelectMany(g => g._Components.OfType<Text>()).Where(t => t.text != ""))
            s.AppendLine(text.name + ": " + text.text);
        // Only partly filled images are listed; a full gauge at 1 is omitted, and 0.5 prints as
        // "0.50".
        foreach (var image in live.SelectMany(g => g._Components.OfType<Image>()).Where(i => i.fillAmount < 1))
            s.AppendLine(image.name + ": " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        var player = UnityEngine.Object.FindObjectOfType<Player>();
        if (player != null)
            s.AppendLine("player: " + player.transform.position + " heading " + player.transform.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture));
        return s.ToString();
    }
}
