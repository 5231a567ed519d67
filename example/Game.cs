// The engine's part of the start: runs frames with the player's keys, and tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static partial class Game
{
    const string Usage = "commands: wait S | press KEY | hold KEY S | click Start | click Quit";
    /// <summary>
    /// Indexed by Engine.scene, so it must keep the order of the scene builders set in Start: menu
    /// 0, fight 1, game over 2, credits 3.
    /// </summary>
    static readonly string[] sceneNames = { "menu", "fight", "game over", "credits" };

    public static void Start()
    {
        Engine.scenes = new Action[] { Menu, Fight, GameOver, Credits };
        Engine.Load(0);
        // Zero seconds asks for no frame, but the load just made still forces one, and that frame
        // runs the menu behaviours' Start.
        Frames(0, null);
    }

    /// <summary>Runs one command of the player's and returns the screen after it.</summary>
    public static string Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        KeyCode key = default;
        float seconds = 0;
        // The key is the second word, matched to a KeyCode name ignoring case; the seconds are the
        // last word, read with the invariant culture so "1.5" parses under any locale. For "hold
        // Space 1.5" both succeed; for "press Space" only the key does.
        bool keyOk = words.Length > 1 && Enum.TryParse(words[1], true, out key);
        bool secondsOk = words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
        if (verb == "wait" && secondsOk) Frames(seconds, null);
        else if (verb == "press" && keyOk) Frames(Time.deltaTime, key);
        else if (verb == "hold" && keyOk && secondsOk && words.Length == 3) Frames(seconds, key);
        else if (verb == "click" && words.Length == 2 && Engine.scene == 0 && buttons.TryGetValue(words[1], out Action click))
        {
            // The button's method runs outside any frame; the single frame after it lets whatever
            // the click set going pass through the loop before the screen is read.
            click();
            Frames(Time.deltaTime, null);
        }
        else return Usage + (verb == "click" ? "; the buttons are on the menu" : "");
        return Screen();
    }

    static void Frames(float seconds, KeyCode? key)
    {
        // Math.Round rounds halves to even, so a time of 2.5 frames runs 2, and a time under half
        // a frame runs none unless a load is pending; "press" always asks for exactly one frame.
        long frames = (long)Math.Round(seconds / Time.deltaTime);
        // A scene loaded by the last frame is shown once its Start has run.
        for (long i = 0; i < frames || Engine.justLoaded; i++)
        {
            // Input is rebuilt every frame: the key counts as held on each asked-for frame and as
            // just pressed only on the first, so "hold" gives one press followed by a steady hold.
            Input.held.Clear();
            Input.down.Clear();
            // The i < frames check keeps the extra frames that start a newly loaded scene free of
            // the key.
            if (key != null && i < frames)
            {
                Input.held.Add(key.Value);
                if (i == 0) Input.down.Add(key.Value);
            }
            Engine.Frame();
        }
        // Cleared again so the screen and the next command see no key.
        Input.held.Clear();
        Input.down.Clear();
    }

    public static string Screen()
    {
        var lines = new List<string> { $"scene {Engine.scene}: {sceneNames[Engine.scene]}" };
        // Once the game has quit, no scene details are shown.
        if (Application.hasQuit) lines.Add("the game has quit");
        else if (Engine.scene == 0) lines.Add($"cursor: {(Cursor.visible ? "visible" : "hidden")}, {Cursor.lockState}; buttons: Start, Quit");
        else if (Engine.scene == 2) lines.Add($"text: \"{typer.text}\"");
        else if (Engine.scene == 1)
        {
            lines.Add($"player: {player.transform.position}");
            // Any colour other than white is shown as purple.
            lines.Add($"life: {lifeText.text} ({(lifeText.color.Equals(Color.white) ? "white" : "purple")})  HP bar: {hpBar.fillAmount:F2}  KR bar: {krBar.fillAmount:F2}");
            lines.Add($"dialogue box: {(dialogueBox.activeSelf ? "shown" : "hidden")}  text: \"{typer.text}\"");
            lines.Add($"cupcake box: {(cupcakeBox.activeSelf ? "shown" : "hidden")}  text: \"{cupcakeText.text}\"");
            lines.Add($"sans: {sans.state} at {sans.sansAnim.transform.position}");
            lines.Add("waves: " + string.Join(", ", waves.Where(w => w.activeSelf).Select(w => w.name)));
            // Only active objects whose names are in fieldNames are listed: blasters show their
            // state, height and eye material ("gone" when the search finds no active renderer),
            // platforms their depth, and the rest just their name.
            var field = Engine.objects.Where(o => o.activeInHierarchy && fieldNames.Contains(o.name))
                .Select(o => o.GetComponent<BlasterController>() is BlasterController b
                    ? $"Blaster {b.state} at y {o.transform.position.y:F0} eyes {b.GetComponentInChildren<Renderer>()?.material?.name ?? "gone"}"
                    : o.name == "Platform(Clone)" ? $"Platform at z {o.transform.position.z:F0}" : o.name);
            // Equal descriptions are merged, so three "Laser(Clone)" entries show as "Laser(Clone)
            // x3".
            lines.Add("field: " + string.Join(", ", field.GroupBy(n => n).Select(g => g.Count() > 1 ? $"{g.Key} x{g.Count()}" : g.Key)));
            // Only the first active MISS copy is reported; its facing is the text's rotation
            // applied to forward.
            GameObject miss = Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == "MISS(Clone)");
            if (miss != null)
                lines.Add($"MISS facing {miss.GetComponent<MISSController>().missText.transform.TransformDirection(Vector3.forward)}");
        }
        // Engine.objects also holds prefabs and inactive objects, so one-shots played by any of
        // them are counted.
        var sources = Engine.objects.Select(o => o.GetComponent<AudioSource>()).Where(s => s != null).ToList();
        // Music is the first playing source on an object tagged AudioManager; "none" when there is
        // none.
        AudioSource musicSource = sources.FirstOrDefault(s => s.gameObject.tag == "AudioManager" && s.isPlaying);
        lines.Add($"music: {musicSource?.clip.name ?? "none"}  sounds: "
            + string.Join(", ", sources.SelectMany(s => s.oneShots).GroupBy(c => c.name).Select(g => $"{g.Key} x{g.Count()}")));
        // Cleared after reporting so that each screen lists only the sounds played since the
        // previous one.
        sources.ForEach(s => s.oneShots.Clear());
        return string.Join(Environment.NewLine, lines);
    }
}
