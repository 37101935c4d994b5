// The start: does the Unity player's part for this game and nothing more. It builds the boot
// object, runs frames on simulated time, prints the screen as text and taps what it is told to.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class GameStart
{
    /// <summary>A fresh world with the boot object (Game, with Audio and StaticData, then EnterScene and GlobalTool), run one frame.</summary>
    public static GameObject Boot()
    {
        Player.Reset();
        // MessageCenter is static and outlives the world, so without this a second Boot would
        // still deliver messages to handlers from the previous one.
        MessageCenter.RemoveAllMsgListener();
        GameObject boot = new GameObject("Game");
        // The components are attached while the object is inactive, so none of them starts before
        // all three are on it.
        boot.SetActive(false);
        boot.AddComponent<Game>();
        boot.AddComponent<EnterScene>();
        boot.AddComponent<GlobalTool>();
        boot.SetActive(true);
        Wait(0.1f);
        return boot;
    }

    public static void Wait(float seconds)
    {
        float end = Time.time + seconds;
        // The do-while runs at least one frame, even for zero or negative seconds. The 1e-4 margin
        // keeps float rounding in the accumulated time from adding one extra frame when the time
        // stops just short of end.
        do Player.RunFrame(); while (Time.time < end - 1e-4f);
    }

    static Transform Canvas
    {
        // Gives null when no object carries the canvas tag.
        get { GameObject c = GameObject.FindGameObjectWithTag(Const.SYS_TAG_CANVAS); return c == null ? null : c.transform; }
    }

    /// <summary>Active objects that a tap reaches, in screen order; cards are named card&lt;listid&gt;.</summary>
    public static List<KeyValuePair<string, GameObject>> Targets()
    {
        var list = new List<KeyValuePair<string, GameObject>>();
        foreach (GameObject go in Pointer.Clickables())
        {
            // A clickable whose parent holds a ViewCard is labelled card plus that card's listid
            // instead of its own name, so a tap can pick out a particular card.
            ViewCard card = go.transform.parent == null ? null : go.transform.parent.GetComponent<ViewCard>();
            list.Add(new KeyValuePair<string, GameObject>(card != null ? "card" + card.listid : go.name, go));
        }
        return list;
    }

    /// <summary>Taps "NAME" (the first active target of that name) or "#N"; false when there is none.</summary>
    public static bool Click(string target)
    {
        var targets = Targets();
        GameObject go = null;
        int n;
        // "#N" counts from 1 in the same list that Screen numbers. When the number is out of range
        // or not numeric, the target falls through to the name lookup, so "#9" with three targets
        // looks for a target literally named "#9".
        if (target.StartsWith("#") && int.TryParse(target.Substring(1), out n) && n >= 1 && n <= targets.Count) go = targets[n - 1].Value;
        else go = targets.Where(t => t.Key == target).Select(t => t.Value).FirstOrDefault();
        if (go == null) return false;
        Pointer.Click(go);
        // After the tap, 0.02 s of frames run so that the handlers' effects show in the next
        // Screen.
        Wait(0.02f);
        return true;
    }

    public static bool Slide(string target, float value)
    {
        // Looks through every object, not only the tap targets, for the first active one of that
        // name that has a Slider.
        GameObject go = Player.AllObjects().FirstOrDefault(g => g.name == target && g.activeInHierarchy && g.GetComponent<Slider>() != null);
        if (go == null) return false;
        go.GetComponent<Slider>().value = value;
        Wait(0.02f);
        return true;
    }

    /// <summary>
    /// Prints at most two decimals in invariant culture: 0.5 gives "0.5", 1.234 gives "1.23" and 2
    /// gives "2".
    /// </summary>
    static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

    static void Describe(Transform t, string path, StringBuilder sb)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!t.gameObject.activeInHierarchy) return;
        var parts = new List<string>();
        Text text = t.GetComponent<Text>();
        // Line breaks in a text become spaces, so each object stays on one output line.
        if (text != null && text.enabled && text.text.Length > 0) parts.Add("\"" + text.text.Replace("\n", " ") + "\"");
        Image image = t.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null) parts.Add("image " + image.sprite.name);
        Slider slider = t.GetComponent<Slider>();
        if (slider != null) parts.Add("slider " + F(slider.value));
        Scrollbar bar = t.GetComponent<Scrollbar>();
        if (bar != null) parts.Add("scrollbar " + F(bar.value));
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null) parts.Add(toggle.isOn ? "[x]" : "[ ]");
        Button button = t.GetComponent<Button>();
        if (button != null && !button.interactable) parts.Add("(off)");
        ViewCard card = t.GetComponent<ViewCard>();
        if (card != null && card.card != null)
        {
            Card c = card.card;
            // An active child named "EF" is what marks a card as highlighted.
            bool lit = t.Find("EF") != null && t.Find("EF").gameObject.activeSelf;
            parts.Add(string.Format("card{0} {1} id {2} type {3} {4} point {5} color {6} at ({7},{8}) rot {9}{10}{11}",
                card.listid, card.cardShowType, c.id, c.type, c.face == 1 ? "face up" : "face down", c.point, c.color,
                F(t.localPosition.x), F(t.localPosition.y), F(t.localEulerAngles.z), lit ? " highlighted" : "", c.sunlock ? " sun-locked" : ""));
        }
        // An object with nothing to print is left out, but its children are still walked, and
        // their paths keep its name.
        if (parts.Count > 0) sb.AppendLine("  " + path + ": " + string.Join(", ", parts));
        foreach (Transform child in t) Describe(child, path + "/" + child.name, sb);
    }

    /// <summary>The screen as text: each shown form with its texts, images and sliders, the cards, the overlay and the tap targets.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        sb.AppendLine("== scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + ", time " + F(Time.time) + " s ==");
        Transform canvas = Canvas;
        if (canvas != null)
        {
            // This array fixes the order of the node sections in the output.
            foreach (string node in new[] { Const.SYS_NODE_Normal, Const.SYS_NODE_Fixed, Const.SYS_NODE_PopUP, Const.SYS_NODE_Level, Const.SYS_NODE_Effect })
            {
                Transform n = UnityHelps.FindTheChild(canvas.gameObject, node);
                if (n == null) continue;
                foreach (Transform form in n)
                {
                    if (!form.gameObject.activeInHierarchy) continue;
                    // The "(Clone)" suffix that instantiation adds to names is dropped.
                    sb.AppendLine("[" + node + "] " + form.name.Replace("(Clone)", ""));
                    foreach (Transform child in form) Describe(child, child.name, sb);
                    // The loop above covers only a form's children, so a form that is itself a
                    // card is described here as well.
                    if (form.GetComponent<ViewCard>() != null) Describe(form, form.name.Replace("(Clone)", ""), sb);
                }
            }
        }
        if (GUI.lines.Count > 0) sb.AppendLine("overlay: " + string.Join(" | ", GUI.lines));
        var targets = Targets();
        // The numbering here is the one that "click #N" uses.
        sb.AppendLine("targets: " + string.Join("  ", targets.Select((t, i) => "#" + (i + 1) + " " + t.Key)));
        return sb.ToString();
    }

    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // Sound lines go to standard output between the screens, while the Debug log stays on
        // standard error.
        AudioSource.Out = Console.Out;
        Boot();
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Words are split on spaces, so a NAME cannot contain one.
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            bool ok = true;
            switch (words[0])
            {
                case "click": ok = words.Length > 1 && Click(words[1]); break;
                // Numbers are read in invariant culture, so 0.5 works but 0,5 does not.
                case "slide": ok = words.Length > 2 && Slide(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                // With no argument, wait runs 1 s of frames.
                case "wait": Wait(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f); break;
                case "screen": break;
                // An unknown command prints the usage line and, because ok is false, the "no such
                // target" line as well.
                default: ok = false; Console.WriteLine("commands: click NAME | click #N | slide NAME VALUE | wait SECONDS | screen"); break;
            }
            if (!ok) Console.WriteLine("no such target: " + line.Trim());
            // The screen is printed after every non-empty line, whether or not the command
            // succeeded.
            Console.Write(Screen());
        }
    }
}
