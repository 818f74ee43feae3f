using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of a player: passes a user's taps, waits and drags on to the scene and shows
/// what is on screen.
/// </summary>
public static class Host
{
    public static GameObject Find(string name)
    {
        return Engine.All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    /// <summary>A later active sibling named "mask" is drawn over an object and takes its taps.</summary>
    static bool Covered(Transform t)
    {
        for (; t.parent != null; t = t.parent)
            for (int i = t.GetSiblingIndex() + 1; i < t.parent.childCount; i++)
            {
                var s = t.parent.GetChild(i).gameObject;
                if (s.name == "mask" && s.activeSelf) return true;
            }
        return false;
    }

    public static void Tap(string name)
    {
        var go = Find(name);
        if (go == null) { Console.WriteLine("> no active " + name); return; }
        var button = go.GetComponent<Button>();
        var toggle = go.GetComponent<Toggle>();
        if (Covered(go.transform) || (button != null && !button.interactable) || (toggle != null && !toggle.interactable))
            Console.WriteLine("> " + name + " is not interactable");
        else if (button == null && toggle == null) Console.WriteLine("> " + name + " is neither a button nor a toggle");
        else Call(() => { if (button != null) button.onClick.Invoke(); else toggle.isOn = true; });
        // A user's next tap comes at least a frame later.
        Engine.Frame();
    }

    /// <summary>As the engine does, an exception in a handler is logged and the game goes on.</summary>
    static void Call(Action call)
    {
        try { call(); }
        catch (Exception e) { if (Engine.rethrow) throw; Debug.LogError(e); }
    }

    /// <summary>Android's back key: Escape for one frame.</summary>
    public static void Back()
    {
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
    }

    /// <summary>Runs the editor's context menu item of that name on the active object, as the editor's menu does.</summary>
    public static void Menu(string name, string item)
    {
        var go = Find(name);
        var calls = go == null ? new Action[0] : go.GetComponents<MonoBehaviour>().SelectMany(b => b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == item))
            .Select(m => (Action)(() => m.Invoke(b, null)))).ToArray();
        if (calls.Length == 0) Console.WriteLine("> no menu item " + item + " on an active " + name);
        foreach (var call in calls) Call(call);
    }

    /// <summary>Clicks the GUI button of that label for one frame.</summary>
    public static void Click(string label)
    {
        Engine.ClickGUI(label);
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Engine.Frame();
    }

    /// <summary>A one-finger drag of dx screen pixels over a few frames.</summary>
    public static void Drag(float dx)
    {
        const int steps = 8;
        float x = Screen.width / 2f;
        Touch(x, TouchPhase.Began);
        for (int i = 0; i <= steps; i++) Touch(x + dx * i / steps, TouchPhase.Moved);
        Touch(x + dx, TouchPhase.Ended);
    }

    static void Touch(float x, TouchPhase phase)
    {
        Input.SetTouches(new Touch { position = new Vector2(x, Screen.height / 3f), phase = phase });
        Engine.Frame();
    }

    public static void Show()
    {
        foreach (var label in Engine.Active<TextMeshProUGUI>()) Console.WriteLine(label.name + ": " + label.text);
        Console.WriteLine("buttons: " + string.Join(", ", Engine.Active<Selectable>().Where(b => (b is Button || b is Toggle) && b.interactable && !Covered(b.transform)).Select(b => b.name)));
    }

    /// <summary>Reads commands until the input ends: tap NAME, wait SECONDS, drag DX, show, back, menu NAME ITEM, click LABEL.</summary>
    public static void Run(TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) continue;
            string arg = parts.Length > 1 ? parts[1] : "";
            float f;
            float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
            switch (parts[0])
            {
                case "tap": Tap(arg); break;
                case "wait": Wait(f); break;
                case "drag": Drag(f); break;
                case "show": Show(); break;
                case "back": Back(); break;
                case "menu": var item = arg.Split(' '); Menu(item[0], item.Last()); break;
                case "click": Click(arg); break;
                default: Console.WriteLine("> commands: tap NAME, wait SECONDS, drag DX, show, back, menu NAME ITEM, click LABEL"); break;
            }
        }
    }
}
