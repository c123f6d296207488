// Does the Unity player's part: registers the three scenes in build order, builds each one's
// objects in code (empty objects, no art), runs the frames and feeds the player's commands from
// standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Game
{
    public static void Main()
    {
        // Start only queues scene 0 and runs the first frame. Each command then runs its own
        // frames.
        Start();
        string line;
        // Stops on Application.Quit or at the end of input.
        while (!Player.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>Starts the game at scene 0, the car selection.</summary>
    public static void Start()
    {
        // Registers the scenes only once, so repeated Starts (the tests call it often) keep build
        // order 0, 1, 2. LoadLevel by name and loadedLevel both index this list.
        if (Player.scenes.Count == 0)
        {
            Player.scenes.Add(("CarSelection", CarSelection));
            Player.scenes.Add(("MainMenu", MainMenu));
            Player.scenes.Add(("Levels", Levels));
        }
        Player.quit = false;
        // Only sets the pending scene. The Frame call below clears the previous scene, builds this
        // one and runs its Awake and Start.
        Application.LoadLevel(0);
        Player.Frame();
    }

    public static void Command(string line)
    {
        // Each command is one line of words separated by spaces; repeated spaces are ignored.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every accepted command then runs at least one frame, so its effects reach the scripts'
        // Updates and due Invokes.
        var frames = 1;
        // The driven car is the first shown object carrying MainScript. It is looked up once,
        // before this command's frames, so trigger, collide and engine need a car already shown.
        var car = Player.objects.FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<MainScript>() != null);
        switch (words.Length > 0 ? words[0] : "")
        {
            // The optional third word reaches the method as a string argument, for example "click
            // GuiManager.lvlSelection 10".
            case "click" when words.Length is 2 or 3:
                Click(words[1], words.Skip(2).ToArray());
                break;
            case "select" when words.Length == 2:
                EventSystem.current.currentSelectedGameObject = Shown(words[1]);
                break;
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                Player.Press(key);
                // Press takes effect one frame later: the first frame reads the key as down and
                // the second as up.
                frames = 2;
                break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                // At 60 frames per second, for example "wait 3" runs 180 frames and "wait 0" still
                // runs 1. Game time advances timeScale / 60 per frame, so waits move slowly while
                // timeScale is small.
                frames = Math.Max(1, (int)Math.Round(seconds * 60));
                break;
            case "slider" when words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var value):
                // Shown prints and returns null for a hidden or unknown object, in which case
                // nothing is set.
                var slider = Shown(words[1])?.GetComponent<Slider>();
                if (slider != null)
                {
                    slider.value = value;
                }
                break;
            // The zone must be shown, because tag lookup skips hidden objects. Levels gives each
            // tagged zone a Collider to pass to OnTriggerEnter.
            case "trigger" or "collide" when words.Length == 2 && car != null && GameObject.FindGameObjectWithTag(words[1]) is GameObject zone:
                if (words[0] == "trigger")
                {
                    car.SendMessage("OnTriggerEnter", zone.GetComponent<Collider>());
                }
                else
                {
                    car.SendMessage("OnCollisionEnter", new Collision { gameObject = zone });
                }
                break;
            case "engine" when words.Length == 2 && words[1] is "on" or "off" && car != null:
                // Every car built in Levels has this component, so GetComponent is not null for
                // any car found above.
                car.GetComponent<RCC_CarControllerV3>().engineRunning = words[1] == "on";
                break;
            case "show":
                Show();
                break;
            default:
                // Returns before the frame loop, so a rejected line leaves game time unchanged.
                Console.WriteLine("Unknown command, or nothing here to do it to: " + line);
                return;
        }
        for (var i = 0; i < frames; i++)
        {
            Player.Frame();
        }
    }

    /// <summary>What a UI button's OnClick does: calls a public method of the scene's active script of that type.</summary>
    static void Click(string target, object[] args)
    {
        // The target has the form "Type.Method", for example "GuiManager.GuiButtons". Any other
        // number of dots is rejected below, and the short-circuit keeps name[1] from being read
        // when there is no dot.
        var name = target.Split('.');
        // Only a script whose object is shown qualifies, as only a visible button can be pressed.
        // The first such script in creation order is used.
        var script = Player.scripts.FirstOrDefault(s => s.GetType().Name == name[0] && s.gameObject.activeInHierarchy);
        // GetMethod without flags finds only public methods, although Player.Call itself could
        // also reach non-public ones.
        if (name.Length != 2 || script?.GetType().GetMethod(name[1]) == null)
        {
            Console.WriteLine("No shown script with the method " + target);
            return;
        }
        Player.Call(script, name[1], args);
    }

    static GameObject Shown(string name)
    {
        // Find only matches objects that are active in the hierarchy, so a child of a hidden panel
        // is not found.
        var shown = GameObject.Find(name);
        if (shown == null)
        {
            Console.WriteLine("No shown object named " + name);
        }
        return shown;
    }

    static void Show()
    {
        // The scene index also picks the registered name, for example 0 and "CarSelection".
        Console.WriteLine($"Scene {Application.loadedLevel} \"{Player.scenes[Application.loadedLevel].name}\", Time.timeScale {Time.timeScale}, AudioListener.pause {AudioListener.pause}");
        // PlayerPrefs are kept sorted, so keys print in ordinal order.
        foreach (var pref in PlayerPrefs.values)
        {
            Console.WriteLine($"PlayerPrefs {pref.Key} = {pref.Value}");
        }
        // Objects without a parent are printed in creation order, each followed by its subtree.
        foreach (var root in Player.objects.Where(g => g.transform.parent == null))
        {
            Print(root, 0);
        }
    }

    static void Print(GameObject node, int depth)
    {
        var text = node.GetComponent<Text>();
        var button = node.GetComponent<Button>();
        var slider = node.GetComponent<Slider>();
        // Indents two spaces per level. "(hidden)" reflects only the object's own flag, so a shown
        // child of a hidden panel is not marked.
        Console.WriteLine(new string(' ', depth * 2) + node.name + (node.activeSelf ? "" : " (hidden)")
            + (text != null ? $" text \"{text.text}\"" : "")
            + (button != null ? (button.interactable ? " interactable" : " not interactable") : "")
            + (slider != null ? $" value {slider.value}" : ""));
        for (var i = 0; i < node.transform.childCount; i++)
        {
            Print(node.transform.GetChild(i).gameObject, depth + 1);
        }
    }

    static GameObject Make(string name, GameObject parent = null, bool shown = true, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        // The parent is set before the active flag, and SetActive only stores a flag, so building
        // a scene calls no script methods.
        made.transform.parent = parent?.transform;
        made.SetActive(shown);
        return made;
    }

    static T Add<T>(string name, GameObject parent = null, bool shown = true) where T : Component, new() => Make(name, parent, shown).AddComponent<T>();

    /// <summary>An array's entries, or a panel's children, named with their index.</summary>
    static GameObject[] Many(string name, int count, GameObject parent, Func<int, bool> shown) =>
        Enumerable.Range(0, count).Select(i => Make(name + i, parent, shown(i))).ToArray();

    static void CarSelection()
    {
        var manager = Add<CarSelectionManager>("CarSelectionManager");
        // Starts on slot 0 with no way back, so only pos0 is shown and the previous button is
        // hidden.
        manager.pos = Many("pos", 3, null, i => i == 0);
        manager.nextbtn = Make("nextbtn");
        manager.previousbtn = Make("previousbtn", null, false);
        Add<StartAppBackPlugin>("StartAppBackPlugin");
    }

    static void MainMenu()
    {
        var gui = Add<GuiManager>("GuiManager");
        // Of the five menu panels, only panel 0 starts shown. Panels 2 and 3 get no children here.
        gui.Guipanels = Many("Guipanels", 5, null, i => i == 0);
        gui.Sound_On = Make("Sound_On", gui.Guipanels[0]);
        gui.Sound_Off = Make("Sound_Off", gui.Guipanels[0], false);
        gui.coins = Add<Text>("coins", gui.Guipanels[0]);
        gui.removeadsbutton = Make("removeadsbutton", gui.Guipanels[0]);
        gui.levelsPanel = Make("levelsPanel", gui.Guipanels[1]);
        // Children are named levelsPanel0 to levelsPanel19, the same prefix as their parent.
        // Find("levelsPanel") therefore returns the parent, which was created first. Every level
        // button starts locked.
        foreach (var level in Many("levelsPanel", 20, gui.levelsPanel, i => true))
        {
            level.AddComponent<Button>().interactable = false;
        }
        gui.unlockalllevelbtn = Make("unlockalllevelbtn", gui.Guipanels[1]);
        gui.Bikes = Many("Bikes", 4, gui.Guipanels[4], i => i == 0);
        gui.price = Add<Text>("price", gui.Guipanels[4]);
        gui.play_button = Make("play_button", gui.Guipanels[4]);
        gui.locked_btn = Make("locked_btn", gui.Guipanels[4], false);
        gui.nocoins = Make("nocoins", gui.Guipanels[4], false);
    }

    static void Levels()
    {
        var manager = Add<GameManager>("GameManager");
        manager.Levels = Make("Levels");
        // Twenty hidden level roots. Index i of both marker arrays belongs to level i, and each
        // level's T marker starts shown and its Y marker hidden.
        var levels = Many("Levels", 20, manager.Levels, i => false);
        var tparking = levels.Select((level, i) => Make("tparking" + i, level)).ToArray();
        var yparking = levels.Select((level, i) => Make("yparking" + i, level, false)).ToArray();
        manager.GameplayPanels = Many("GameplayPanels", 4, null, i => i == 0);
        var hud = manager.GameplayPanels[0];
        manager.allowedhits = Add<Text>("allowedhits", hud);
        manager.gothits = Add<Text>("gothits", hud);
        manager.enginemessage = Make("enginemessage", hud);
        manager.totalhits = Add<Text>("totalhits", manager.GameplayPanels[1]);
        manager.levelcoinstext = Add<Text>("levelcoinstext", manager.GameplayPanels[1]);
        Add<Slider>("Gear", hud).gameObject.AddComponent<Gear>();
        // The tag lets a tag lookup find the handbrake control.
        Make("handbrake", hud, true, "handbrake").AddComponent<RCC_UIController>();
        var parkbtn = Make("parkbtn", hud, false);
        // These hidden cameras and the park button are single objects shared by all four cars'
        // scripts.
        var hitcamera = Make("hitcamera", null, false);
        var reversecam = Make("reversecam", null, false);
        var camobj = Make("camobj", null, false);
        camobj.AddComponent<Cameramove>().Target = manager.Levels.transform;
        manager.RCCcamera = Make("RCCcamera");
        manager.RCCcamera.AddComponent<RCC_Camera>();
        // All four cars start hidden, so the car lookup in Command finds none until a script shows
        // one.
        manager.Car = Many("Car", 4, null, i => false);
        foreach (var car in manager.Car)
        {
            car.AddComponent<RCC_CarControllerV3>();
            var script = car.AddComponent<MainScript>();
            script.hitcamera = hitcamera;
            script.parkbtn = parkbtn;
            script.camobj = camobj;
            script.yparking = yparking;
            script.tparking = tparking;
            script.reversecam = reversecam;
        }
        foreach (var tag in new[] { "park", "parkout", "obs" })
        {
            // Each zone is shown and tagged with its own name, so the trigger and collide commands
            // can find it by that tag.
            Make(tag, null, true, tag).AddComponent<Collider>();
        }
    }
}
