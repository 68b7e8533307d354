/*
 * Runs the game without a window for a command loop. Start resets Runner, gives it the platform,
 * registers the scene builders and loads scene 0. Run then turns each typed line into input on
 * Runner's static fields (mouse position and button, held keys) and advances Runner.Step by whole
 * frames. Show reads the live scene back as text. All calls share Runner's state, so Start has to
 * come first.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the engine's part: loads scene 0, then runs typed commands as a player would, one frame
/// being 1/30 s. Output is returned as text; the program prints it.
/// </summary>
public static class Host
{
    public const float Frame = 1f / 30;

    public static void Start(RuntimePlatform platform)
    {
        Runner.Reset();
        Runner.platform = platform;
        Scenes.Register();
        Runner.LoadScene(0);
    }

    public static string Run(string line)
    {
        // A null separator list splits on whitespace, and RemoveEmptyEntries makes runs of spaces
        // count as one. A blank line gives no words and returns empty output.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        KeyCode key;
        float seconds;
        // The label joins the verb and the word count, so a wrong argument count falls to the
        // usage text: "drag ship slot1" becomes "drag 3", but "drag ship" becomes "drag 2" and
        // matches no case.
        switch (words[0] + " " + words.Length)
        {
            case "click 2": return Press(words[1], null);
            case "drag 3": return Press(words[1], words[2]);
            case "key 2":
                if (!Enum.TryParse(words[1], out key)) return "unknown key: " + words[1];
                // The key is in Runner.keys for exactly one Step and is removed straight after.
                Runner.keys.Add(key);
                Runner.Step(Frame);
                Runner.keys.Remove(key);
                return "";
            case "wait 2":
                if (!float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "not a number of seconds: " + words[1];
                // Seconds are rounded to whole frames: 1 gives 30 steps, 0.01 gives 0.3 and so no
                // step at all. The loop also stops early once the game quits.
                for (int i = 0; i < Math.Round(seconds / Frame) && !Runner.quit; i++) Runner.Step(Frame);
                return "";
            case "show 1": return Show();
            default: return "unknown command: " + line.Trim() + " (click NAME, drag NAME TARGET, key KEYCODE, wait SECONDS, show)";
        }
    }

    // Presses on the object, moves over a few frames to the target if there is one, and releases.
    static string Press(string name, string target)
    {
        // A click uses the same object as its target. GameObject.Find returns only active objects,
        // which is why the error mentions "active".
        GameObject from = GameObject.Find(name), to = target == null ? from : GameObject.Find(target);
        if (from == null || to == null) return "no active object named " + (from == null ? name : target);
        Vector3 a = Camera.main.WorldToScreenPoint(from.transform.position), b = Camera.main.WorldToScreenPoint(to.transform.position);
        Runner.mousePosition = a;
        Runner.mouseHeld = true;
        Runner.Step(Frame);
        // Only a drag moves, at fractions 0.2 to 1.0 of the way, so the last frame sits exactly on
        // the target. A click takes two frames in all and a drag takes seven.
        for (int i = 1; target != null && i <= 5; i++)
        {
            Runner.mousePosition = Vector3.Lerp(a, b, i / 5f);
            Runner.Step(Frame);
        }
        Runner.mouseHeld = false;
        Runner.Step(Frame);
        return "";
    }

    // Stands in for the renderer: the scene, its sound, every active object, then the saved values.
    static string Show()
    {
        StringBuilder o = new StringBuilder();
        // A missing camera, a missing source, stopped playback or no clip all print "none".
        AudioSource music = Camera.main == null ? null : Camera.main.audio;
        o.AppendFormat(CultureInfo.InvariantCulture, "scene {0} ({1}), time scale {2:0.###}, volume {3}, music {4}\n",
            Application.loadedLevelName, Application.loadedLevel, Time.timeScale, AudioListener.volume,
            music != null && music.isPlaying && music.clip != null ? music.clip.name : "none");
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            string path = "";
            // Each ancestor's name is put in front, so ship inside ship_body inside ship_group
            // prints /ship_group/ship_body/ship.
            for (Transform p = t; p != null; p = p.parent) path = "/" + p.name + path;
            o.Append("  " + path + (t.tag == "Untagged" ? "" : " [" + t.tag + "]") + " at " + t.position + " scale " + t.lossyScale);
            SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
            if (sprite != null)
                o.Append(" sprite " + (sprite.sprite == null ? "none" : sprite.sprite.name) + " " + sprite.color
                    + (sprite.sortingOrder != 0 ? " order " + sprite.sortingOrder : "") + (sprite.enabled ? "" : " hidden"));
            TextMesh text = t.GetComponent<TextMesh>();
            if (text != null) o.Append(" text \"" + text.text + "\" " + text.color);
            UILabel label = t.GetComponent<UILabel>();
            if (label != null) o.Append(" label \"" + label.text + "\"");
            Collider2D collider = t.GetComponent<Collider2D>();
            if (collider != null && !collider.enabled) o.Append(" collider off");
            o.AppendLine();
        }
        o.Append("prefs:");
        // Each public field of Global whose name starts with _pf_ holds a PlayerPrefs key. The
        // key's int value is printed only if it has been saved.
        foreach (FieldInfo f in typeof(Global).GetFields())
        {
            string saved = f.Name.StartsWith("_pf_") ? (string)f.GetValue(null) : null;
            if (saved != null && PlayerPrefs.HasKey(saved)) o.Append(" " + saved + "=" + PlayerPrefs.GetInt(saved));
        }
        return o.ToString();
    }
}
