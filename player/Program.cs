// The start: plays the Unity player's part - loads the first scene, steps frames, turns typed commands into NGUI input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program
{
    /// <summary>
    /// The real stdout, captured before Console is redirected; every answer is written here so it
    /// stays apart from engine logging.
    /// </summary>
    static TextWriter Out;

    static int Main()
    {
        // A default server address is set only when the variable is missing or empty, so an
        // outside value wins. It is set before the scene loads, so code run during loading already
        // sees it.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:8090/");
        // Out must be taken before SetOut, or it would point at stderr too.
        Out = Console.Out;
        Console.SetOut(Console.Error); // the game's Debug.Log goes to stderr, answers to stdout
        EngineHost.LoadFirstScene();
        // One frame runs before the first command, so that command acts on a scene that has
        // already updated once.
        EngineHost.Step();
        Out.WriteLine("commands: click <name|path>, press <name|path>, type <name|path> <text>, slide <name|path> <0..1>, key <KeyCode>, wait <seconds>, pause, resume, ui, quit (name#n: the n-th of that name)");
        string line;
        // Reads one command per line until stdin ends or EngineHost reports a quit request.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped through continue, so they don't
            // step a frame.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            int sp = line.IndexOf(' ');
            // The command ends at the first space and the rest is the trimmed argument: "type Box
            // hello world" gives cmd "type" and arg "Box hello world".
            string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            switch (cmd)
            {
                case "click": Touch(arg, go => go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver)); break;
                case "press":
                    // A press is sent as OnPress(true), one frame holding NGUI's pressed object,
                    // one frame with an ended touch, then OnPress(false). Nothing of this runs
                    // when the first Touch finds no object; the release goes through Touch again,
                    // so it prints a second ok line.
                    if (Touch(arg, go => go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver)))
                    {
                        UICamera.GetMouse(0).pressed = Find(arg);    // NGUI's mouse holds the pressed object while the press lasts (read by the QTE jump target)
                        EngineHost.Step();
                        UICamera.GetMouse(0).pressed = null;
                        EngineHost.SetTouches(new Touch { phase = TouchPhase.Ended }); // the finger lifts (read by the QTE jump target)
                        EngineHost.Step();
                        Touch(arg, go => go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver));
                    }
                    break;
                case "type":
                    {
                        // Split into at most two parts, so the text may contain spaces; without
                        // text an empty value is submitted.
                        string[] p = arg.Split(new[] { ' ' }, 2);
                        UIInput input = Find(p[0])?.GetComponent<UIInput>();
                        if (input == null) { Out.WriteLine("no active UIInput: " + p[0]); break; }
                        input.value = p.Length > 1 ? p[1] : "";
                        input.Submit();
                        Out.WriteLine("ok: " + PathOf(input.gameObject));
                        break;
                    }
                case "slide":
                    {
                        // Split on every space, so exactly a name and one number are needed;
                        // anything else prints the usage line.
                        string[] p = arg.Split(' ');
                        UISlider slider = Find(p[0])?.GetComponent<UISlider>();
                        if (slider == null) Out.WriteLine("no active UISlider: " + p[0]);
                        else if (p.Length == 2 && float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float v))
                        {
                            // The echoed value is read back from the slider after the assignment,
                            // so any change the slider makes to it shows.
                            slider.value = v;
                            Out.WriteLine("ok: " + PathOf(slider.gameObject) + " " + slider.value.ToString(CultureInfo.InvariantCulture));
                        }
                        else Out.WriteLine("slide <name|path> <0..1>");
                        break;
                    }
                case "key":
                    // Enum.TryParse accepts KeyCode names, case-sensitively, or numbers.
                    if (Enum.TryParse(arg, out KeyCode key))
                    {
                        // The key is down for exactly one stepped frame; it is released before the
                        // loop's trailing Step, which is the frame that sees it up.
                        EngineHost.SetKey(key, true);
                        EngineHost.Step();
                        EngineHost.SetKey(key, false);
                    }
                    else Out.WriteLine("key <KeyCode>");
                    break;
                case "wait":
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Wait(seconds);
                    else Out.WriteLine("wait <seconds>");
                    break;
                // Pause takes focus away and then pauses; resume undoes the two in reverse order.
                case "pause": EngineHost.SendApplicationFocus(false); EngineHost.SendApplicationPause(true); break;
                case "resume": EngineHost.SendApplicationPause(false); EngineHost.SendApplicationFocus(true); break;
                case "ui": PrintUi(); break;
                case "quit": Application.Quit(); break;
                default: Out.WriteLine("unknown command: " + line); break;
            }
            // Every command, known or not, is followed by one frame, so its effects are visible to
            // the next command.
            EngineHost.Step();
        }
        return 0;
    }

    /// <summary>Game time: frames until Time.time has advanced by the seconds (unscaled time while the game is paused);
    /// each frame also lets a millisecond pass so that server answers arriving on other threads come in meanwhile.</summary>
    static void Wait(float seconds)
    {
        // With timeScale at 0, Time.time stands still, so a paused game is timed by real time
        // instead.
        bool paused = Time.timeScale <= 0;
        float end = (paused ? Time.realtimeSinceStartup : Time.time) + seconds;
        // The wait also stops when an unpaused game becomes paused, or on quit. The 1e-4 margin
        // stops float rounding from adding a frame: wait 2 at Time.time 10 runs until Time.time
        // reaches about 11.9999.
        while ((paused ? Time.realtimeSinceStartup : Time.time) < end - 1e-4f && (paused || Time.timeScale > 0) && !EngineHost.QuitRequested)
        {
            EngineHost.Step();
            System.Threading.Thread.Sleep(1);
        }
    }

    /// <summary>
    /// Looks the full type name up in each loaded assembly and returns the first match, or null
    /// when none has it.
    /// </summary>
    static Type NguiType(string name) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);

    /// <summary>Delivers an NGUI event to the named active object, with UICamera.currentTouch set while it runs.</summary>
    static bool Touch(string name, Action<GameObject> send)
    {
        GameObject go = Find(name);
        if (go == null) { Out.WriteLine("no active object: " + name); return false; }
        Type uiCamera = NguiType("UICamera");
        // UICamera.currentTouch may be a field or a property; touchType comes from whichever was
        // found.
        MemberInfo current = uiCamera?.GetMember("currentTouch", BindingFlags.Public | BindingFlags.Static).FirstOrDefault();
        Type touchType = (current as FieldInfo)?.FieldType ?? (current as PropertyInfo)?.PropertyType;
        // currentTouch is filled in only when its type can be built without arguments; otherwise
        // the event is sent without it.
        if (touchType != null && touchType.GetConstructor(Type.EmptyTypes) != null)
        {
            object touch = Activator.CreateInstance(touchType);
            // The target becomes the current, pressed and last object of the touch, if those
            // fields exist, so handlers reading currentTouch see it under the finger.
            foreach (string f in new[] { "current", "pressed", "last" }) touchType.GetField(f)?.SetValue(touch, go);
            SetStatic(uiCamera, current, touch);
            send(go);
            // Reset to null after the event, so later frames don't see the made-up touch.
            SetStatic(uiCamera, current, null);
        }
        else send(go);
        // Prints the resolved path with #n suffixes, so it can be pasted back into a later
        // command.
        Out.WriteLine("ok: " + PathOf(go));
        return true;
    }
    /// <summary>GameObject.Find, where name#n in the path stands for the n-th active child of that name of its parent (from 1).</summary>
    static GameObject Find(string path)
    {
        // Without a # this is plain GameObject.Find, which only returns active objects.
        if (!path.Contains('#')) return GameObject.Find(path);
        List<Transform> found = null;
        // The path is matched one level at a time: the first part at any depth in the scene, each
        // later part only among the children of the previous matches.
        foreach (string part in path.Split('/'))
        {
            int hash = part.LastIndexOf('#');
            string name = hash < 0 ? part : part.Substring(0, hash);
            // A missing or non-numeric suffix counts as 1: "Item#x" looks for the first "Item".
            int n = hash >= 0 && int.TryParse(part.Substring(hash + 1), out int i) ? i : 1;
            IEnumerable<Transform> level = found == null
                ? UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(Tree)
                : found.SelectMany(t => t.Cast<Transform>());
            // Counting is per parent and over active objects only: "Row#2/Label" keeps the second
            // active "Row" under each parent, then their "Label" children, and the first result is
            // returned.
            found = level.Where(t => t.gameObject.activeInHierarchy && t.name == name).GroupBy(t => t.parent)
                .Select(g => g.ElementAtOrDefault(n - 1)).Where(t => t != null).ToList();
        }
        // Null as soon as any level matches nothing.
        return found.Count > 0 ? found[0].gameObject : null;
    }
    /// <summary>
    /// The transform itself, then all its descendants depth-first.
    /// </summary>
    static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.Cast<Transform>().SelectMany(Tree));
    static void SetStatic(Type t, MemberInfo m, object v)
    {
        // Fields are always written; a property without a setter is left unchanged.
        if (m is FieldInfo f) f.SetValue(null, v);
        else if (m is PropertyInfo p && p.CanWrite) p.SetValue(null, v);
    }
    /// <summary>
    /// Built from the root down; the root's name never gets a #n, since NameOf only numbers objects
    /// with a parent.
    /// </summary>
    static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + NameOf(go.transform);
    /// <summary>The object's name, with its #n when active siblings share it.</summary>
    static string NameOf(Transform t)
    {
        // Only active siblings with the same name count, in child order, which is the same
        // numbering Find uses.
        List<Transform> same = t.parent == null ? null : t.parent.Cast<Transform>().Where(s => s.gameObject.activeInHierarchy && s.name == t.name).ToList();
        return same != null && same.Count > 1 ? t.name + "#" + (same.IndexOf(t) + 1) : t.name;
    }

    /// <summary>Prints the active objects under each UIRoot (every root object if there is none), with their UILabel texts,
    /// UISlider values and the fill of partly filled sprites (progress bars); a name shared by active siblings gets its #n.</summary>
    static void PrintUi()
    {
        Type root = NguiType("UIRoot"), label = NguiType("UILabel");
        // Falls back to every scene root when UIRoot isn't loaded or no UIRoot object exists.
        var roots = root != null ? UnityEngine.Object.FindObjectsOfType(root).Cast<Component>().Select(c => c.transform).ToList() : new System.Collections.Generic.List<Transform>();
        if (roots.Count == 0)
            roots = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToList();
        foreach (Transform t in roots) Print(t, 0, label);
    }
    static void Print(Transform t, int depth, Type label)
    {
        // An inactive object is skipped together with all its children.
        if (!t.gameObject.activeInHierarchy) return;
        string text = "";
        Component l = label != null ? t.GetComponent(label) : null;
        // The label text is read through a property or a field named text; newlines are escaped,
        // so each object stays on one line.
        if (l != null) text = "  \"" + ((label.GetProperty("text")?.GetValue(l) ?? label.GetField("text")?.GetValue(l)) as string ?? "").Replace("\n", "\\n") + "\"";
        UISlider slider = t.GetComponent<UISlider>();
        if (slider != null) text += "  value=" + slider.value.ToString(CultureInfo.InvariantCulture);
        UIBasicSprite sprite = t.GetComponent<UIBasicSprite>();
        // Fill is shown only below 1, with up to three decimals: 0.25 prints as 0.25 and one third
        // as 0.333.
        if (sprite != null && sprite.fillAmount < 1) text += "  fill=" + sprite.fillAmount.ToString("0.###", CultureInfo.InvariantCulture);
        // Two spaces of indent per depth level show the tree.
        Out.WriteLine(new string(' ', depth * 2) + NameOf(t) + text);
        foreach (Transform c in t) Print(c, depth + 1, label);
    }
}
