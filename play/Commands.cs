/*
 * Turns one typed line into the game input it stands for, then advances the engine by one frame.
 * Run splits the line into words and switches on the first: most commands locate an active object
 * by name and either send it a Unity message or set a slider, while touch, move, lift and key go
 * to Input. The send command goes through Send, which uses reflection to convert its text
 * argument. Wait and look run no trailing frame, and neither does a line that fails or is not
 * recognised. Missing words, bad numbers, unknown objects and missing components are reported as
 * one "?" line, and the program carries on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// What Unity does for the game here: it turns each typed line into the touch, key or message it
/// stands for and runs frames of 1/30 s. Sounds and ad requests print as they happen.
/// </summary>
public static class Commands
{
    /// <summary>
    /// One frame at 1/30 s is about 0.0333 s; wait counts time in these steps, so fractions of a
    /// step round up to a whole frame.
    /// </summary>
    public const float FrameTime = 1f / 30;

    /// <summary>
    /// Printed after "? " for an unknown command.
    /// </summary>
    public const string Help =
        "click NAME | press NAME | release NAME | slide NAME VALUE | drag NAME DX DY | swipe DX DY\n" +
        "touch X Y | move X Y | lift | key Escape | send OBJECT METHOD [ARG] | wait SECONDS | look | quit";

    /// <summary>Runs one command; all but wait and look end with one frame.</summary>
    public static void Run(string line)
    {
        // Only spaces separate words, and runs of spaces collapse, so "click   PlayBtn" gives two
        // words; a tab stays inside a word.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing at all, not even a frame.
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                // DontRequireReceiver lets an object without an OnClick handler take the click
                // silently, and the frame still runs.
                case "click": Find(w[1]).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); break;
                case "press": Find(w[1]).SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver); break;
                case "release": Find(w[1]).SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver); break;
                case "slide":
                    // A named object without a UISlider leaves slider null, and the
                    // NullReferenceException is reported by the catch below.
                    UISlider slider = Find(w[1]).GetComponent<UISlider>();
                    slider.sliderValue = Number(w[2]);
                    slider.ForceUpdate();
                    break;
                case "drag": Find(w[1]).SendMessage("OnDrag", new Vector2(Number(w[2]), Number(w[3])), SendMessageOptions.DontRequireReceiver); break;
                case "swipe":
                    // A drag on the battle view, right of the move stick's strip.
                    DragGesture gesture = new DragGesture { Position = new Vector2(500, 240), DeltaMove = new Vector2(Number(w[1]), Number(w[2])) };
                    // Reaches the stick by name, so this depends on an active object called
                    // "JoystickEvent".
                    Find("JoystickEvent").SendMessage("FingerGestures_OnFingerMove", gesture, SendMessageOptions.DontRequireReceiver);
                    break;
                case "touch": Input.Touch(new Vector2(Number(w[1]), Number(w[2]))); break;
                case "move": Input.MoveTouch(new Vector2(Number(w[1]), Number(w[2]))); break;
                case "lift": Input.Lift(); break;
                // Enum.Parse is case-sensitive here: "Escape" works, while "escape" throws an
                // ArgumentException that is reported below.
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
                // Everything after the method name is joined back with single spaces, so "send A M
                // hello   world" passes "hello world"; with no third word the argument is null.
                case "send": Send(Find(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
                case "wait":
                    // The limit is parsed again on each pass. The 1e-4 slack stops float drift
                    // from adding a frame: "wait 1" adds 1/30 thirty times, which can land just
                    // under 1, and the slack still ends the loop at 30 frames. "wait 0.1" runs 3
                    // frames and "wait 0" runs none. The loop stops early once the engine asks to
                    // quit.
                    for (float t = 0; t < Number(w[1]) - 1e-4f && !Engine.QuitRequested; t += FrameTime) Engine.Frame(FrameTime);
                    return;
                case "look": Look(); return;
                // An unknown command runs no frame.
                default: Console.WriteLine("? " + Help); return;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
        {
            // Only index, format, argument and null-reference failures end up here; the line is
            // echoed with the message and no frame runs. Any other exception leaves Run.
            Console.WriteLine("? " + line + " (" + e.Message + ")");
            return;
        }
        // The one frame shared by every command that breaks out of the switch.
        Engine.Frame(FrameTime);
    }

    static GameObject Find(string name)
    {
        // GameObject.Find sees only active objects, so a button inside a hidden panel counts as
        // missing until the game shows that panel.
        GameObject go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("no active object " + name);
        return go;
    }

    /// <summary>
    /// Always one decimal and a dot: (0.04, 2, -3) prints as "(0.0, 2.0, -3.0)" whatever the
    /// machine's locale.
    /// </summary>
    static string Text(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", v.x, v.y, v.z); }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on every machine; text that is not a number
    /// throws FormatException, which Run reports.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// A native plug-in's UnitySendMessage: the argument is text, turned into the type that the
    /// receiving method takes.
    /// </summary>
    static void Send(GameObject go, string method, string arg)
    {
        // Stays as the raw text, or null, unless a matching method below fixes its type.
        object value = arg;
        // Every MonoBehaviour on the object is checked, and the last one with a one-parameter
        // method of this name sets the type. For example, an int parameter turns "3" into the
        // number 3.
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (arg != null && m != null && m.GetParameters().Length == 1)
            {
                // Text that does not fit the parameter type, such as "abc" for an int, throws
                // FormatException here, which Run reports.
                value = Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
            }
        }
        go.SendMessage(method, value);
    }

    /// <summary>
    /// The state, what the screen shows (labels, sprites, sliders and buttons of the active objects)
    /// and where each live enemy stands on the screen, with the crosshair at its centre (400, 240).
    /// </summary>
    public static void Look()
    {
        // The first line is always the game state, marked when timeScale is 0.
        Console.WriteLine("state: " + Data.YouxiZhuangTai + (Time.timeScale == 0 ? " (time stands still)" : string.Empty));
        // FindObjectsOfType returns only active objects, so hidden panels and their children are
        // left out; the order of lines is not fixed.
        foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
        {
            // Square brackets mark anything with one of the three click components, including
            // FireBtn.
            bool button = go.GetComponent<ButtonEvent>() != null || go.GetComponent<UIButtonMessage>() != null || go.GetComponent<FireBtnEvent>() != null;
            UILabel label = go.GetComponent<UILabel>();
            UISprite sprite = go.GetComponent<UISprite>();
            UISlider slider = go.GetComponent<UISlider>();
            string name = button ? "[" + go.name + "]" : go.name;
            // Each object prints at most one line, in this priority: label, sprite, slider,
            // button, texture. A button that also carries a sprite, such as MusicToggle, shows its
            // sprite name inside the brackets. Objects with none of these print nothing.
            if (label != null) Console.WriteLine("  " + name + ": " + label.text);
            else if (sprite != null) Console.WriteLine("  " + name + " (" + sprite.spriteName + ")");
            else if (slider != null) Console.WriteLine("  " + name + " = " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
            else if (button) Console.WriteLine("  " + name);
            else if (go.GetComponent<GUITexture>() != null) Console.WriteLine("  " + name + " (texture)");
        }
        // Only the first active model in Guns is reported, and nothing is printed when the preview
        // is absent or every model is hidden.
        GameObject gun = Show3dGunsCtrl.instance == null ? null : Show3dGunsCtrl.instance.Guns.FirstOrDefault(g => g.activeInHierarchy);
        if (gun != null)
        {
            Transform gunCamera = Show3dGunsCtrl.instance.gun3dCameraCtrl.transform;
            Console.WriteLine("  preview " + gun.name + ": turned " + Text(Show3dGunsCtrl.instance.CenterObj.localEulerAngles) +
                ", camera at " + Text(gunCamera.localPosition) + " " + Text(gunCamera.localEulerAngles));
        }
        // Camera.main is the enabled camera tagged MainCamera; Scene tags the camera inside each
        // shooter rig.
        Camera cam = Camera.main;
        foreach (GameObject e in GameObject.FindGameObjectsWithTag("Gangsters"))
        {
            Enemy enemy = e.GetComponent<Enemy>();
            // The body point is one unit above the enemy's root. The z of a screen point is its
            // depth, so a negative z means the enemy is behind the camera, and such points are
            // flagged "behind" because their x and y mislead.
            Vector3 body = cam.WorldToScreenPoint(e.transform.position + Vector3.up);
            Vector3 head = cam.WorldToScreenPoint(enemy.headobj.position);
            // Screen positions are rounded to whole pixels and distance to 0.1 m, for example
            // "enemy Idle: body (412, 233), head (410, 301), 18.4 m".
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  enemy {0}: body ({1:0}, {2:0}), head ({3:0}, {4:0}), {5:0.0} m{6}",
                enemy.gState, body.x, body.y, head.x, head.y, Vector3.Distance(cam.transform.position, e.transform.position), body.z < 0 ? ", behind" : string.Empty));
        }
    }
}
