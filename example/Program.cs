/*
 * Drives the game from text: Main calls Start once, then passes each input line to Run until input
 * ends and prints any non-empty reply. Start registers GameScene.Build under the scene name, loads
 * that scene and steps one frame before any command is read. Touch commands feed Host a touch and
 * play one frame, press invokes a visible button's onClick and plays one frame, wait plays a whole
 * number of frames, and show lists the active components. All timing is in fixed steps of
 * FrameTime; RealTime only decides whether wait sleeps between them.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the game's scene and plays it from commands on standard input, one a line
/// </summary>
public static class Program
{
    /// <summary>
    /// Every step advances 1/60 ≈ .0167 seconds, whatever the wall clock shows.
    /// </summary>
    public const float FrameTime = 1 / 60f;
    public static bool RealTime = true;//pace `wait` on the wall clock, as the game runs; the tests step at once

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Run(line);
            // Commands that succeed return an empty string, so they print nothing.
            if (output.Length > 0) Console.WriteLine(output);
        }
    }

    public static void Start()
    {
        Host.AddScene(GameScene.Name, GameScene.Build);
        SceneManager.LoadScene(GameScene.Name);
        // One frame runs after loading, before the first command.
        Host.Step(FrameTime);
    }

    // Runs one command: a touch command plays one frame after it, wait plays frames for S seconds
    public static string Run(string line)
    {
        // Splits at the first space only, so down 540 960 gives the command down and the argument
        // 540 960. An empty or blank line gives an empty command.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "":
                return string.Empty;
            case "down":
            case "move":
                if (!TryPoint(argument, out Vector2 point)) return "usage: " + words[0] + " X Y (screen pixels)";
                if (words[0] == "down") Host.TouchDown(point);
                else Host.TouchMove(point);
                Host.Step(FrameTime);
                return string.Empty;
            case "up":
                Host.TouchUp();
                Host.Step(FrameTime);
                return string.Empty;
            case "wait":
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "usage: wait S (seconds)";
                Wait(seconds);
                return string.Empty;
            case "press":
                // Only an active, enabled button with exactly this name counts; if names repeat,
                // the first one found wins.
                Button button = Host.Active<Button>().FirstOrDefault(b => b.name == argument && b.enabled);
                if (button == null) return "no button " + argument + " on the screen";
                // A visible but non-interactable button is refused with its own message, matching
                // the (off) that show prints.
                if (!button.interactable) return "button " + argument + " is off";
                // Invoking onClick runs the listeners directly, with no touch involved, and one
                // frame is then played.
                button.onClick.Invoke();
                Host.Step(FrameTime);
                return string.Empty;
            case "show":
                return Show();
            default:
                return "unknown command: " + words[0] + " (down X Y, move X Y, up, wait S, press NAME, show)";
        }
    }

    private static bool TryPoint(string argument, out Vector2 point)
    {
        // Empty entries are dropped, so extra spaces are allowed. Exactly two numbers in invariant
        // culture are required, with a dot as the decimal point.
        string[] xy = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        point = Vector2.zero;
        if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return false;
        point = new Vector2(x, y);
        return true;
    }

    private static void Wait(float seconds)
    {
        var clock = Stopwatch.StartNew();
        // Plays Math.Round(S / FrameTime) frames: wait 1 plays 60, wait .01 plays 1, and .005 or a
        // negative value plays none.
        for (int frame = 1; frame <= Math.Round(seconds / FrameTime); frame++)
        {
            Host.Step(FrameTime);
            // The number of milliseconds the steps are ahead of the clock. At frame 30 the target
            // is 500, so if 480 have passed it sleeps 20; when the steps fall behind, it does not
            // sleep.
            int ahead = (int)(frame * FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (RealTime && ahead > 0) Thread.Sleep(ahead);
        }
    }

    // The screen: each active text, slider, image, animator, button and sprite, one a line
    public static string Show()
    {
        var screen = new StringBuilder();
        foreach (Component c in Host.Active<Component>())
        {
            // Only texts check enabled; the other kinds are listed whenever their object is
            // active.
            if (c is Text text && text.enabled) screen.AppendLine("text " + c.name + ": " + text.text);
            else if (c is Slider slider) screen.AppendLine("slider " + c.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            else if (c is Image image)
                screen.AppendLine("image " + c.name + ": " + (image.sprite ? image.sprite.name : "none") + " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + Place(c));
            else if (c is Animator animator)
                screen.AppendLine("animator " + c.name + ": Zoom " + animator.GetFloat("Zoom").ToString("0.00", CultureInfo.InvariantCulture) + " Idle " + animator.GetBool("Idle"));
            else if (c is Button button) screen.AppendLine("button " + c.name + (button.interactable ? "" : " (off)"));
            else if (c is SpriteRenderer sprite)
                screen.AppendLine("sprite " + c.name + Place(c) + " angle " + c.transform.eulerAngles.z.ToString("0", CultureInfo.InvariantCulture) + " order " + sprite.sortingOrder);
        }
        // Dropping the last line break lets an empty screen return an empty string, which Main
        // does not print.
        return screen.ToString().TrimEnd();
    }

    private static string Place(Component c) => " at " + (Vector2)c.transform.position + " scale " + (Vector2)c.transform.localScale;
}
