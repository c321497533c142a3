// The start of the game: what the Unity player does for it. It builds the objects the scene holds, wires what the
// editor wires, runs the frames at 1/60 s and turns typed commands into a player's input (see README.md).
using System;
using System.Globalization;
using System.Text;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Length of one simulated frame in seconds; every Engine.Step call here advances by this
    /// amount, so wait 60 covers one second of game time.
    /// </summary>
    public const float Frame = 1f / 60f;

    static int Main()
    {
        BuildScene();
        // One frame runs before any command is read, so the first command acts on a scene that has
        // already run one frame.
        Engine.Step(Frame);
        string line;
        // Reading stops at end of input, when the game itself asks to quit, or when Run returns
        // false, which only the quit command does.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Splits into at most two pieces: the command word and the rest of the line, so "click
            // UI Root/HomePage" keeps the space inside the path.
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped, so a command script can carry
            // comments.
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
            if (!Run(words[0], arg))
                break;
        }
        // The exit code is 1 when Engine recorded any error during the run, otherwise 0.
        return Engine.Errors.Count == 0 ? 0 : 1;
    }

    // The scene: the UI root with GameRoot and its camera, the scene singletons, and the canvas with its banners.
    public static void BuildScene()
    {
        var root = new GameObject("UI Root");
        // Root and camera share the UI layer, looked up by name in the project's layer settings.
        root.layer = LayerMask.NameToLayer("UI");
        root.AddComponent<UIRoot>();
        var camera = new GameObject("Camera");
        camera.layer = root.layer;
        camera.transform.SetParent(root.transform, false);
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        root.AddComponent<GameRoot>();

        new GameObject("AdHelper").AddComponent<AdHelper>();
        new GameObject("AppsFlyerScript").AddComponent<AppsFlyerScript>();
        new GameObject("UnityWebViewManager").AddComponent<UnityWebViewManager>();

        var canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>();
        foreach (string banner in new[] { "helpBanner", "storeBanner" })
        {
            var go = new GameObject(banner);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(canvas.transform, false);
            // Both banners start inactive, so tree and At skip them until they are activated.
            go.SetActive(false);
        }
        var mouse = new GameObject("Mouse");
        mouse.AddComponent<RectTransform>();
        mouse.transform.SetParent(canvas.transform, false);
        var mouseScript = mouse.AddComponent<MouseScript>();
        // Wires the button to MouseScript.OnClick in code, so click Canvas/Mouse reaches that
        // handler through the Button branch of Click.
        mouse.AddComponent<Button>().onClick.AddListener(mouseScript.OnClick);
    }

    /// <summary>
    /// Runs one command and returns false only for quit; bad arguments print a usage line through
    /// Say and still return true, so a typo does not end the session. Input commands and click each
    /// run one frame after acting.
    /// </summary>
    static bool Run(string command, string arg)
    {
        switch (command)
        {
            case "click":
                Click(arg);
                break;
            case "touch":
            case "drag":
            case "release":
                float[] xy = Point(arg);
                if (xy == null)
                    return Say("usage: " + command + " X Y");
                if (command == "touch")
                    Engine.Press(xy[0], xy[1]);
                else if (command == "drag")
                    Engine.Drag(xy[0], xy[1]);
                else
                    Engine.Release(xy[0], xy[1]);
                Console.WriteLine(command + " " + xy[0] + " " + xy[1]);
                Engine.Step(Frame);
                break;
            case "key":
                if (arg != "escape")
                    return Say("usage: key escape");
                Engine.KeyDown(KeyCode.Escape);
                Console.WriteLine("key escape");
                Engine.Step(Frame);
                break;
            case "wait":
                int frames;
                // Negative or non-numeric counts are rejected; wait 0 runs no frame but still
                // prints.
                if (!int.TryParse(arg, out frames) || frames < 0)
                    return Say("usage: wait N");
                // Stops early once the game asks to quit, yet the message below still reports the
                // requested count.
                for (int i = 0; i < frames && !Engine.QuitRequested; i++)
                    Engine.Step(Frame);
                Console.WriteLine("waited " + frames + " frames");
                break;
            case "tree":
                Tree(arg);
                break;
            case "seed":
                int seed;
                if (!int.TryParse(arg, out seed))
                    return Say("usage: seed N");
                // Seeds UnityEngine.Random, so draws from it repeat when a script sets the same
                // seed before the same commands.
                UnityEngine.Random.InitState(seed);
                Console.WriteLine("seed " + seed);
                break;
            case "quit":
                return false;
            default:
                return Say("unknown command: " + command + " (click PATH, touch X Y, drag X Y, release X Y, key escape, wait N, tree [PATH], seed N, quit)");
        }
        // Reports a quit the game asked for during this command; the read loop then ends on its
        // next check.
        if (Engine.QuitRequested)
            Console.WriteLine("the game quit");
        return true;
    }

    /// <summary>
    /// Prints a message and returns true, so a bad argument is reported and the session goes on in
    /// one return statement.
    /// </summary>
    static bool Say(string text)
    {
        Console.WriteLine(text);
        return true;
    }

    static float[] Point(string arg)
    {
        string[] parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        // Needs exactly two numbers parsed with the invariant culture, so "12.5 40" works on any
        // system locale, while "12,5 40" or a third number gives null.
        if (parts.Length != 2 || !float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            return null;
        return new[] { x, y };
    }

    // An active object by its path from a root object, e.g. "UI Root/HomePage/bg/btnPuzzle";
    // "Item#2" is the second active child named Item, as tree shows it.
    public static GameObject At(string path)
    {
        string[] parts = path.Split('/');
        GameObject root = GameObject.Find(parts[0]);
        // The first segment must name a top-level active object; GameObject.Find only returns
        // active objects, and a match that has a parent is rejected.
        if (root == null || root.transform.parent != null)
            return null;
        Transform t = root.transform;
        for (int i = 1; i < parts.Length && t != null; i++)
        {
            int hash = parts[i].LastIndexOf('#'), n = 1;
            // For "Item#2" hash is 4 and n becomes 2, so the name is Item; a segment with no
            // number after its last #, or with # first, keeps its full text as the name.
            string name = hash > 0 && int.TryParse(parts[i].Substring(hash + 1), out n) ? parts[i].Substring(0, hash) : parts[i];
            // A failed TryParse leaves n at 0, so the plain-name case resets it to the first
            // match.
            if (name == parts[i])
                n = 1;
            Transform found = null;
            for (int c = 0; c < t.childCount && found == null; c++)
            {
                Transform child = t.GetChild(c);
                // Counts down only over active children with the name, so n reaches 0 on the n-th
                // such child; a missing segment leaves t null and the outer loop ends with null.
                if (child.name == name && child.gameObject.activeInHierarchy && --n == 0)
                    found = child;
            }
            t = found;
        }
        return t == null ? null : t.gameObject;
    }

    // A click as NGUI delivers it: press and release on the object (or on the first object below it that takes presses);
    // a uGUI Button runs its onClick. Then one frame runs.
    public static bool Click(string path)
    {
        GameObject go = At(path);
        if (go == null)
        {
            Console.WriteLine("no active object " + path);
            return false;
        }
        var button = go.GetComponent<Button>();
        if (button != null)
            button.onClick.Invoke();
        else
        {
            // Without a Button, the UIEventTrigger on the object itself is used, otherwise the
            // first one found below it.
            UIEventTrigger trigger = go.GetComponent<UIEventTrigger>() ?? go.transform.GetComponentInChildren<UIEventTrigger>();
            // A false result from UICamera.Click is reported as not taking clicks, and no frame
            // runs then.
            if (trigger == null || !UICamera.Click(trigger.gameObject))
            {
                Console.WriteLine(path + " does not take clicks now");
                return false;
            }
        }
        Console.WriteLine("clicked " + path);
        Engine.Step(Frame);
        return true;
    }

    static void Tree(string path)
    {
        var text = new StringBuilder();
        if (path.Length > 0)
        {
            GameObject go = At(path);
            if (go == null)
            {
                Console.WriteLine("no active object " + path);
                return;
            }
            Tree(go.transform, 0, text);
        }
        else
        {
            // Without a path both scene roots are dumped, UI Root first, then Canvas.
            foreach (string name in new[] { "UI Root", "Canvas" })
                Tree(GameObject.Find(name).transform, 0, text);
        }
        Console.Write(text);
    }

    static void Tree(Transform t, int depth, StringBuilder text)
    {
        // Inactive objects and their whole subtree are left out, matching At, which only finds
        // active objects.
        if (!t.gameObject.activeInHierarchy)
            return;
        text.Append(' ', depth * 2).Append(t.name);
        // same counts active siblings with this name and index is this object's 1-based place
        // among them; e.g. the third of three active Item children prints as Item#3, which At
        // resolves back to it.
        int same = 0, index = 0;
        for (int i = 0; t.parent != null && i < t.parent.childCount; i++)
        {
            Transform sibling = t.parent.GetChild(i);
            if (sibling.name == t.name && sibling.gameObject.activeInHierarchy)
            {
                same++;
                if (sibling == t)
                    index = same;
            }
        }
        // A name unique among active siblings gets no suffix.
        if (same > 1)
            text.Append('#').Append(index);
        var label = t.GetComponent<UILabel>();
        if (label != null)
            text.Append(" \"").Append((label.text ?? string.Empty).Replace("\r", "").Replace("\n", "\\n")).Append('"');
        var sprite = t.GetComponent<UI2DSprite>();
        if (sprite != null && sprite.sprite2D != null)
            text.Append(" [").Append(sprite.sprite2D.name).Append(']');
        var uiText = t.GetComponent<Text>();
        // uGUI Text is printed as it is, without the newline escaping used for labels.
        if (uiText != null)
            text.Append(" \"").Append(uiText.text).Append('"');
        text.AppendLine();
        for (int i = 0; i < t.childCount; i++)
            Tree(t.GetChild(i), depth + 1, text);
    }
}
