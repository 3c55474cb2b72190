// Stand-in for Unity's player, which is not here: it builds each scene's objects with the game's scripts,
// wired as the scenes would wire them, runs frames at 50 a second, takes clicks, typing and keys from
// the console, one command a line, and prints what the screen shows after each.
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// What a Unity Button does here: a click calls one public method of a script, with its int argument (-1: the click's).
public class Button : Component
{
    public MonoBehaviour target;
    public MethodInfo method;
    public int arg;
}

public static class Player
{
    static readonly HashSet<GameObject> started = new();
    static readonly Dictionary<string, Color32> colors = new()
    {
        ["red"] = new Color32(255, 0, 0, 255), ["green"] = new Color32(0, 255, 0, 255), ["white"] = new Color32(255, 255, 255, 255),
        ["black"] = new Color32(0, 0, 0, 255), ["sel"] = new Color32(255, 255, 0, 255),
    };
    // Buttons that are a script's GameObject field, by the method that they call.
    static readonly Dictionary<string, string> buttonFields = new()
    {
        ["empieza"] = "starting", ["acaba"] = "ending", ["Advance"] = "cont", ["Unlock"] = "but", ["next_scene"] = "next",
        ["Sube_av"] = "bot__up", ["Baja_av"] = "bot_do", ["Increase_Speed"] = "more_speed", ["Decrease_Speed"] = "less_speed", ["Land_gear"] = "ld_gear",
    };

    static Player() { SceneManager.sceneLoaded += Build; }

    public static void Main(string[] args)
    {
        Application.isMobilePlatform = args.Contains("--phone");
        Application.quitting += () => Environment.Exit(0);
        MailServer.Start();
        Open(args.FirstOrDefault(a => a != "--phone") ?? "welcome");
        Console.Write(Show());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Command(line);
            Console.Write(Show());
        }
    }

    public static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Run(1);
    }

    public static void Command(string line)
    {
        var a = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        int.TryParse(a.LastOrDefault(), out int n);
        var (verb, name) = (a.FirstOrDefault(), a.ElementAtOrDefault(1));
        var button = Active().Reverse().Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.method.Name == name && (b.arg < 0 || b.arg == n));
        var field = Active().FirstOrDefault(o => o.name == name)?.GetComponent<InputField>();
        if (verb == "click" && button != null)
        {
            // Unity's Button calls its onClick listeners. Here a click invokes the single bound
            // method directly, passing the button's arg, or the typed number when arg is -1.
            try { button.method.Invoke(button.target, button.method.GetParameters().Length == 0 ? null : new object[] { button.arg < 0 ? n : button.arg }); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
            Run(1);
        }
        else if (verb == "type" && field != null)
        {
            field.text = a.ElementAtOrDefault(2) ?? "";
            Run(1);
        }
        else if (verb == "key" && Enum.GetNames<KeyCode>().Contains(name))
        {
            var key = Enum.Parse<KeyCode>(name);
            Input.held.Add(key);
            Input.down.Add(key);
            Run(Math.Max(n, 1));
            Input.held.Remove(key);
            Input.up.Add(key);
            Run(1);
        }
        else if (verb == "wait" && n > 0) Run(n);
        else Console.WriteLine("unknown: " + line);
    }

    // The loaded scenes, then each active Text, InputField and Image, and the sound that plays.
    public static string Show()
    {
        var screen = new StringBuilder("scenes: " + string.Join(", ", SceneManager.scenes.Select(s => s.name)) + "\n");
        foreach (var o in Active())
        {
            if (o.GetComponent<Text>() is Text t) screen.Append($"{o.name}: {t.text} {t.color}\n");
            if (o.GetComponent<InputField>() is InputField f) screen.Append($"{o.name}: {f.text}\n");
            if (o.GetComponent<Image>() is Image i) screen.Append($"{o.name}: {i.color}\n");
            if (o.GetComponent<AudioSource>() is { isPlaying: true } s) screen.Append($"sound: {s.clip?.name} {s.time:0.00}s\n");
        }
        return screen.ToString();
    }

    static IEnumerable<GameObject> Active() => SceneManager.scenes.SelectMany(s => s.objects).Where(o => o.activeInHierarchy);

    // Runs that many frames, and more while the last one loaded a scene.
    static void Run(int frames)
    {
        for (bool loaded = false; frames-- > 0 || loaded;) loaded = Frame();
    }

    static bool Frame()
    {
        // Unity calls Start on each script before its first Update, but this set is keyed by
        // GameObject, so a script added to an object that has already started never gets Start.
        foreach (var o in Active()) if (started.Add(o)) o.SendMessage("Start");
        // Unity runs FixedUpdate on its own timer, zero or more times a frame. Here it runs
        // exactly once each frame, before physics and Update, with deltaTime fixed at 0.02 s.
        foreach (var o in Active()) o.SendMessage("FixedUpdate");
        Physics2D.Simulate(Time.deltaTime);
        foreach (var o in Active()) if (o.GetComponent<AudioSource>() is { isPlaying: true } s) s.time += Time.deltaTime;
        foreach (var o in Active()) o.SendMessage("Update");
        Time.time += Time.deltaTime;
        MonoBehaviour.RunCoroutines();
        Input.down.Clear();
        Input.up.Clear();
        return SceneManager.Apply();
    }

    static T Add<T>() where T : MonoBehaviour => new GameObject(typeof(T).Name).AddComponent<T>();

    static void Build(Scene loaded, LoadSceneMode mode)
    {
        switch (loaded.name)
        {
            case "welcome": Add<pc_wel>(); break;
            case "Menú": Add<scene>(); Add<versionnum>().gameObject.AddComponent<Text>(); Add<load_score>(); break;
            case "money": Add<coin>(); break;
            case "credits": Add<credits>(); break;
            case "changelog": Add<changelog>(); break;
            case "choose_fly": Add<choose_fly>().max_num = 3; break;
            case "question": Add<question>(); break;
            case "Choose Plane": Add<plane_select>().max_val = 7; break;
            case "fly": Fly(); break;
            case "end": Add<end_game>(); break;
        }
        foreach (var script in loaded.objects.ToArray().SelectMany(o => o.GetComponents<MonoBehaviour>())) Wire(script);
        if (loaded.name != "fly") return;
        Panel("v_layout", "more_speed", "less_speed", "Flaps", "SpeedBrakes", "flaps_txt", "SpeedBrakes_txt", "Land_gear_txt");
        Panel("pc_ui", "pc_flaps", "pc_spdbk", "pc_ldgear", "pc_rev");
    }

    // The plane, the airports, the backgrounds and the level: runways, ground and the Finish past the destination.
    static void Fly()
    {
        var plane = Add<plane_control>();
        plane.gameObject.AddComponent<Rigidbody2D>();
        plane.gameObject.AddComponent<SpriteRenderer>();
        plane.gameObject.AddComponent<AudioSource>();
        plane.au = new AudioClip[4];
        var respawn = Add<respawn_move>();
        respawn.Player = plane.transform;
        plane.r_obj = respawn.transform;
        var map = Add<end_map>();
        map.Plane_Control = plane;
        plane.end = map.transform;
        Add<rotate>().plane = plane.transform;
        Add<change_background>();
        Add<gen_background>();
        Add<start_enviroment>();
        Box(new GameObject("runway"), 50, -6.5f, 200, 10);
        Box(new GameObject("ground") { tag = "Ground" }, 1500, -51.6f, 3200, 100);
        Box(map.gameObject, 150, -6.5f, 300, 10);
        map.gameObject.tag = "Pista";
        Box(new GameObject("finish") { tag = "Finish" }, 2300, 0, 200, 2000).isTrigger = true;
    }

    static BoxCollider2D Box(GameObject o, float x, float y, float width, float height)
    {
        var box = o.AddComponent<BoxCollider2D>();
        box.offset = new Vector2(x, y);
        box.size = new Vector2(width, height);
        return box;
    }

    static void Panel(string panel, params string[] names)
    {
        foreach (var name in names) Find(name).transform.parent = Find(panel).transform;
    }

    static GameObject Find(string name) => SceneManager.loading.objects.Find(o => o.name == name);

    // Sets each public field that the editor would: texts, images, fields and buttons as new objects, colours,
    // blank sprites and clips, the script's text asset; then a button for each public method.
    static void Wire(MonoBehaviour script)
    {
        var type = script.GetType();
        foreach (var f in type.GetFields())
        {
            if (f.FieldType == typeof(TextAsset))
                f.SetValue(script, new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, type.Name + ".txt"))));
            else if (f.FieldType == typeof(Color32)) f.SetValue(script, colors.GetValueOrDefault(f.Name));
            else if (f.GetValue(script) is Array array)
                for (int i = 0; i < array.Length; i++) array.SetValue(array.GetValue(i) ?? Make(f.FieldType.GetElementType(), f.Name + i, script), i);
            else if (f.GetValue(script) == null && !f.FieldType.IsArray) f.SetValue(script, Make(f.FieldType, f.Name, script));
        }
        foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (m.Name is "Control" or "Respawn") continue; // public, but no button calls them
            var o = buttonFields.TryGetValue(m.Name, out var field) ? type.GetField(field).GetValue(script) : Make(typeof(GameObject), m.Name, script);
            if (o is GameObject[] row) for (int i = 0; i < row.Length; i++) Bind(row[i], script, m, i);
            else Bind((GameObject)o, script, m, -1);
        }
    }

    static object Make(Type type, string name, MonoBehaviour script)
    {
        if (type == typeof(Sprite)) return new Sprite();
        if (type == typeof(AudioClip)) return new AudioClip { name = name };
        var own = script.gameObject.GetComponent(type);
        if (own != null) return own;
        var o = new GameObject(name);
        o.transform.parent = script.transform;
        if (type != typeof(GameObject)) return o.AddComponent(type);
        o.AddComponent<Text>().text = name;
        return o;
    }

    static void Bind(GameObject o, MonoBehaviour script, MethodInfo method, int arg)
    {
        var button = o.AddComponent<Button>();
        button.target = script;
        button.method = method;
        button.arg = arg;
        o.GetComponent<Text>().text = arg < 0 ? method.Name : method.Name + " " + arg;
    }
}
