// The host example: plays Unity's part. It registers the scenes, boots, and runs typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Registers the scenes before booting the engine, then reads commands from the file named by
    /// the first argument, or from standard input when there is none. The loop stops at end of
    /// input or as soon as Run returns false.
    /// </summary>
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.Boot();
        var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null && Run(line)) { }
    }

    /// <summary>
    /// Parses with the invariant culture, so "0.5" reads the same on any machine locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Runs one command; false on quit.</summary>
    public static bool Run(string line)
    {
        // Splits only at the first space. For example, "slide Game/Pause 0.5" gives the command
        // "slide" and the argument "Game/Pause 0.5"; a then splits that argument at every space
        // for the multi-value commands.
        var parts = line.Trim().Split(new[] { ' ' }, 2);
        var arg = parts.Length > 1 ? parts[1].Trim() : "";
        var a = arg.Split(' ');
        switch (parts[0])
        {
            case "": case "#": break;
            case "wait": Engine.Run(F(arg)); break;
            case "frames": for (int i = int.Parse(arg); i > 0; i--) Engine.Frame(); break;
            // A tap sends press, release and click in that order within the same frame, then
            // advances one frame.
            case "tap": Send(arg, "OnPress", true); Send(arg, "OnPress", false); Send(arg, "OnClick", null); Engine.Frame(); break;
            case "press": Send(arg, "OnPress", true); Engine.Frame(); break;
            case "release": Send(arg, "OnPress", false); Engine.Frame(); break;
            case "touch": Input.SetTouch(int.Parse(a[0]), TouchPhase.Began, new Vector2(F(a[1]), F(a[2]))); Engine.Frame(); break;
            case "move": Input.SetTouch(int.Parse(a[0]), TouchPhase.Moved, new Vector2(F(a[1]), F(a[2]))); Engine.Frame(); break;
            // The finger is lifted at its last recorded position; First throws if that finger has
            // no touch.
            case "lift": Input.SetTouch(int.Parse(a[0]), TouchPhase.Ended, Input.allTouches.First(t => t.fingerId == int.Parse(a[0])).position); Engine.Frame(); break;
            // The key name is parsed ignoring case. The key is pressed unless a second word other
            // than "down" is given, so "key Space" presses it and "key Space up" releases it.
            case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), a[0], true), a.Length < 2 || a[1] == "down"); Engine.Frame(); break;
            // Tilt only sets the acceleration and advances no frame.
            case "tilt": Input.acceleration = new Vector3(F(a[0]), F(a[1]), F(a[2])); break;
            case "gui": GUI.Press(arg); Engine.Frame(); break;
            case "back": GameObject.Find("XQSystem")?.SendMessage("onAndroidReturn", SendMessageOptions.DontRequireReceiver); Engine.Frame(); break;
            case "show": Show(arg); break;
            // The path is everything before the last space and the value is the last word. For
            // example, "slide UI/My Slider 0.25" finds "UI/My Slider" and sets the value to 0.25.
            case "slide": Find(arg.Substring(0, arg.LastIndexOf(' '))).GetComponent<UISlider>().value = F(a[a.Length - 1]); Engine.Frame(); break;
            case "prefs": foreach (var kv in PlayerPrefs.All) Console.WriteLine(kv.Key + " = " + kv.Value); break;
            case "scene": if (arg == "") Console.WriteLine(Application.loadedLevelName); else { Application.LoadLevel(arg); Engine.Frame(); } break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + parts[0]); break;
        }
        // Apart from quit, the loop also ends once the game has requested the application to quit.
        return !Application.quitRequested;
    }

    /// <summary>The active object at a hierarchy path ("Root/Child/..."), or null.</summary>
    public static GameObject Find(string path) { return GameObject.Find("/" + path); }

    /// <summary>
    /// Reports and skips a path with no active object, or an object whose collider is disabled. Any
    /// other object gets the message, and having no receiver for it is not an error.
    /// </summary>
    static void Send(string path, string message, object value)
    {
        var go = Find(path);
        if (go == null) { Console.WriteLine("no active object: " + path); return; }
        var collider = go.GetComponent<Collider>();
        if (collider != null && !collider.enabled) { Console.WriteLine("not clickable (collider off): " + path); return; }
        go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
    }

    static void Show(string path)
    {
        // With no path, this lists every root transform. With a path, it lists the one object
        // there, or nothing if none is found.
        var roots = path == "" ? UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null) : new[] { Find(path)?.transform }.Where(t => t != null);
        foreach (var root in roots) Show(root, 0);
    }

    static void Show(Transform t, int depth)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!t.gameObject.activeSelf) return;
        // Each component adds at most one descriptor. Disabled labels and sprites are marked
        // (off), a renderer appears only when it has a material, and an audio source only while it
        // plays.
        var info = string.Concat(t.GetComponents<Component>().Select(c =>
            c is UILabel l ? " label=\"" + l.text + "\"" + (l.enabled ? "" : "(off)") :
            c is UISprite s ? " sprite=" + s.spriteName + (s.enabled ? "" : "(off)") :
            c is UISlider v ? " value=" + v.value.ToString("0.00", CultureInfo.InvariantCulture) :
            c is Rigidbody r ? " position=" + r.position :
            c is Renderer m && m.sharedMaterial != null ? " material=" + m.sharedMaterial.name :
            c is AudioSource a && a.isPlaying ? " playing=" + a.clip.name : ""));
        // Rotation is printed only when it differs from the identity.
        if (t.localRotation != Quaternion.identity) info += " rotation=" + t.localEulerAngles;
        // Indents two spaces per level of depth.
        Console.WriteLine(new string(' ', depth * 2) + t.name + info);
        foreach (Transform child in t) Show(child, depth + 1);
    }
}
