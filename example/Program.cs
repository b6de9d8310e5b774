// The start: loads the scene, then reads commands from standard input and plays frames of 1/30 s.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    const float FrameTime = 1f / 30;
    const string Usage = "usage: wait S | touch X Y | hold X Y S | click X Y | press NAME METHOD | show";

    public static void Main()
    {
        // Loading only creates objects; one frame is played at once so every behaviour's Awake and
        // Start run before the first command is read.
        Scene.Load();
        Engine.Frame(FrameTime);
        for (var line = Console.ReadLine(); line != null; line = Console.ReadLine())
        {
            // Each command is echoed first, so the output shows which command caused the lines
            // below it.
            Console.WriteLine("> " + line);
            Run(line);
        }
    }

    // Runs one typed command; an unknown one, or one with missing numbers, prints the usage line.
    public static void Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word after the first is read with the invariant culture. A word that is not a
        // number becomes NaN, so "touch 10 abc" fails takes(2) and prints the usage line.
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
        // True only when exactly count arguments follow the command word and all of them parsed as
        // numbers.
        Func<int, bool> takes = count => words.Length == count + 1 && !numbers.Any(float.IsNaN);
        switch (words.FirstOrDefault())
        {
            case "wait" when takes(1):
                Play(numbers[0]);
                break;
            case "touch" when takes(2):
                Hold(numbers[0], numbers[1], FrameTime);
                break;
            case "hold" when takes(3):
                Hold(numbers[0], numbers[1], numbers[2]);
                break;
            case "click" when takes(2):
                var ray = Camera.main.ScreenPointToRay(new Vector2(numbers[0], numbers[1]));
                // Only the first match in creation order gets OnMouseDown. Where lane boxes
                // overlap, the earlier object takes the click.
                var hit = Engine.live.FirstOrDefault(o => o.active && o.GetComponent<Collider>() != null && o.GetComponent<Collider>().Raycast(ray, out _, Mathf.Infinity));
                if (hit != null) hit.SendMessage("OnMouseDown");
                Play(FrameTime);
                break;
            case "press" when words.Length == 3:
                // The frame is played before the target is looked up, so the name is matched
                // against the objects alive after that frame.
                Play(FrameTime);
                // "*" reaches every live object, inactive ones included. Any other name takes the
                // first live object with that name.
                var targets = words[1] == "*" ? Engine.live.ToArray() : new[] { GameObject.Find(words[1]) };
                if (targets.Contains(null)) Console.WriteLine("no live object named " + words[1]);
                else foreach (var target in targets) target.SendMessage(words[2]);
                break;
            case "show" when words.Length == 1:
                Show();
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    static void Play(float seconds)
    {
        // The frame count is seconds / FrameTime rounded to the nearest whole number, ties to
        // even. For example, 1 s gives 30 frames, and 0.01 s gives 0 frames, so nothing plays.
        for (var frame = 0; frame < Math.Round(seconds / FrameTime); frame++) Engine.Frame(FrameTime);
    }

    // A finger on a screen point: Began on the first frame, then Stationary until the time is over.
    static void Hold(float x, float y, float seconds)
    {
        // At least one frame is played even for a zero time. Holding for 0.5 s gives 15 frames:
        // Began on the first, then 14 Stationary.
        for (var frame = 0; frame < Math.Max(1, Math.Round(seconds / FrameTime)); frame++)
        {
            Input.touches = new[] { new Touch { phase = frame == 0 ? TouchPhase.Began : TouchPhase.Stationary, position = new Vector2(x, y) } };
            Engine.Frame(FrameTime);
        }
        // The finger is then lifted without an Ended phase, so later frames just see no touches.
        Input.touches = new Touch[0];
    }

    // One line for each live, active object that shows something, and what it shows.
    static void Show()
    {
        foreach (var shown in Engine.live.Where(o => o.active))
        {
            var line = shown.name + " at " + shown.transform.position;
            var renderer = shown.renderer;
            // Alpha is printed with at most two decimals, and " (off)" is added when the renderer
            // is disabled.
            if (renderer != null) line += FormattableString.Invariant($" alpha {renderer.material.color.a:0.##}") + (renderer.enabled ? "" : " (off)");
            var text = shown.GetComponent<SpriteText>();
            if (text != null) line += " text \"" + text.Text + "\"";
            var sprite = shown.GetComponent<PackedSprite>();
            if (sprite != null) line += " plays " + sprite.playing;
            var animation = shown.GetComponent<Animation>();
            if (animation != null) line += " plays " + animation.playing;
            // Objects with none of the four components print nothing.
            if (renderer != null || text != null || sprite != null || animation != null) Console.WriteLine(line);
        }
    }
}
