// The player's input, typed: each command but `wait` is followed by one frame. `look` prints the
// active objects, the stand-in's screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;

public static class Typed
{
    /// <summary>Runs one command line; false at `quit`.</summary>
    public static bool Run(string line)
    {
        // The line splits into at most three pieces, so the last keeps its spaces: "type TapHere
        // hello there" gives type, TapHere and "hello there".
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing and step no frame.
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        string arg = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "quit": return false;
            // wait advances time itself and skips the frame step below; a missing or malformed
            // number makes float.Parse throw out of Run.
            case "wait": Host.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return true;
            case "click": Click(arg); break;
            case "type": TypeText(arg, words.Length > 2 ? words[2] : string.Empty); break;
            // drag steps its own frames, so it returns before the shared step; a missing DY counts
            // as 0.
            case "drag": Drag(arg, float.Parse(words.Length > 2 ? words[2] : "0", CultureInfo.InvariantCulture)); return true;
            case "pause": Host.Pause(true); break;
            case "resume": Host.Pause(false); break;
            case "closead": Chartboost.CloseInterstitial(); break;
            case "look": Console.Write(Look()); break;
            // Unknown commands print a note and step no frame.
            default: Console.WriteLine("unknown command: " + words[0]); return true;
        }
        // Every command that breaks out of the switch advances exactly one frame before the next
        // line is read.
        Host.Step();
        return true;
    }

    /// <summary>The front-most active object of that name, or whose path ends with it ("InputField/Text").</summary>
    public static GameObject Find(string path, Func<GameObject, bool> accept = null)
    {
        string[] parts = path.Split('/');
        GameObject found = null;
        foreach (GameObject go in Visible())
        {
            Transform t = go.transform;
            bool match = true;
            // Walks upward from the object, matching path parts from last to first:
            // "InputField/Text" needs an object named Text whose parent is named InputField.
            for (int i = parts.Length - 1; i >= 0 && match; i--, t = t == null ? null : t.parent)
                match = t != null && t.gameObject.name == parts[i];
            // Later matches overwrite earlier ones, so the last match in walk order wins and is
            // treated as front-most.
            if (match && (accept == null || accept(go))) found = go;
        }
        return found;
    }

    // The active root objects, in the order they were made.
    private static IEnumerable<GameObject> Roots() { return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject); }

    private static IEnumerable<GameObject> Visible()
    {
        foreach (GameObject root in Roots())
            foreach (GameObject go in Walk(root)) yield return go;
    }

    private static IEnumerable<GameObject> Walk(GameObject go)
    {
        // An inactive object ends the walk for its whole subtree.
        if (!go.activeInHierarchy) yield break;
        yield return go;
        foreach (Transform child in go.transform)
            foreach (GameObject g in Walk(child.gameObject)) yield return g;
    }

    private static Button ClickTarget(GameObject go)
    {
        Button b = go.GetComponent<Button>();
        // A disabled Button counts as no target, for clicking, dragging and the [click] mark
        // alike.
        return b != null && b.enabled ? b : null;
    }

    private static void Click(string name)
    {
        GameObject go = Find(name, g => ClickTarget(g) != null);
        if (go == null) { Console.WriteLine("nothing to click: " + name); return; }
        Button b = ClickTarget(go);
        // A click fires pointer-down, click and pointer-exit in that order, like a tap followed by
        // the pointer leaving.
        b.onPointerDown.Invoke();
        b.onClick.Invoke();
        b.onPointerExit.Invoke();
    }

    private static void TypeText(string name, string text)
    {
        GameObject go = Find(name, g => g.GetComponent<Text>() != null);
        if (go == null) { Console.WriteLine("no text field: " + name); return; }
        // The text is set directly; no listener is called.
        go.GetComponent<Text>().text = text;
    }

    private static void Drag(string name, float dy)
    {
        GameObject go = Find(name, g => ClickTarget(g) != null);
        // Even when nothing matches, one frame is stepped, since Run returns without its own step
        // for drag.
        if (go == null) { Console.WriteLine("nothing to drag: " + name); Host.Step(); return; }
        // The pointer starts at the screen's centre and moves dy/10 per frame for ten frames:
        // "drag NAME -500" moves it 50 down each frame, ending 500 below the centre.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        ClickTarget(go).onPointerDown.Invoke();
        for (int i = 0; i < 10; i++)
        {
            Input.mousePosition += new Vector3(0, dy / 10, 0);
            Host.Step();
        }
        // The release gets its own frame, so a drag takes eleven frames in all.
        Input.ReleaseMouse();
        Host.Step();
    }

    /// <summary>The active objects as an indented tree, with texts, sprites, numbers and click targets.</summary>
    public static string Look()
    {
        var sb = new System.Text.StringBuilder();
        if (Chartboost.IsShowingInterstitial) sb.AppendLine("[an interstitial ad covers the screen: closead]");
        foreach (GameObject root in Roots()) Describe(root, 0, sb);
        return sb.ToString();
    }

    private static void Describe(GameObject go, int depth, System.Text.StringBuilder sb)
    {
        if (!go.activeInHierarchy) return;
        sb.Append(new string(' ', depth * 2)).Append(go.name);
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null) sb.Append(" <").Append(image.sprite.name).Append('>');
        Text text = go.GetComponent<Text>();
        // Newlines are escaped so each object stays on one output line.
        if (text != null) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        FontSprite font = go.GetComponent<FontSprite>();
        if (font != null) sb.Append(" #").Append(Number(font));
        Button button = ClickTarget(go);
        // Only buttons with click listeners are marked, so pointer-only targets such as ScrollTile
        // show no [click].
        if (button != null && button.onClick.Count > 0) sb.Append(" [click]");
        sb.AppendLine();
        foreach (Transform child in go.transform)
            if (font == null || !IsGlyph(font, child.gameObject)) Describe(child.gameObject, depth + 1, sb);
    }

    /// <summary>The number a FontSprite shows: its active glyphs' sprites, in order.</summary>
    public static string Number(FontSprite font)
    {
        var digits = new System.Text.StringBuilder();
        foreach (Transform child in font.transform)
            if (child.gameObject.activeSelf && IsGlyph(font, child.gameObject) && child.gameObject != font.fImagePrefab)
                digits.Append(child.GetComponent<Image>().sprite.name);
        return digits.ToString();
    }

    private static bool IsGlyph(FontSprite font, GameObject go)
    {
        Image image = go.GetComponent<Image>();
        // The template always counts as a glyph; any other child counts only if its sprite is one
        // of the font's table sprites.
        return go == font.fImagePrefab || (image != null && font.m_reportSprite.Contains(image.sprite));
    }
}
