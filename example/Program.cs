// The start: does the engine's part for the scripts in src/. It builds the two scenes as the scene files
// would, feeds typed commands in as button presses, keys and touches, runs the frames at 30 a second
// and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// One frame lasts 1/30 s of game time. Every command that Run recognises ends with one frame
    /// of this length, and wait counts its frames in these steps.
    /// </summary>
    public const float FrameTime = 1f / 30;

    /// <summary>Each button: the object pressed, the object its onClick calls, the method and its argument.</summary>
    static readonly List<(GameObject button, GameObject target, string method, object arg)> Buttons = new List<(GameObject, GameObject, string, object)>();

    public static void Main(string[] args)
    {
        // The invariant culture makes float.TryParse in Run read "0.2" with a dot, and ScreenLine
        // print its F1 and F2 figures with dots, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The first argument names the file where PlayerPrefs are kept. Without one, the prefs
        // live only in memory.
        Boot(args.Length > 0 ? args[0] : null);
        Console.WriteLine(ScreenLine());
        string line;
        // Stops at the end of input, or after a frame in which Application.Quit set
        // Engine.QuitAsked.
        while (!Engine.QuitAsked && (line = Console.ReadLine()) != null)
        {
            // An unknown command prints the menu instead. It lists each button method once
            // (Distinct merges the two Quit buttons), adds " N" to methods registered with an
            // argument, such as Level_To_Play, and then names the built-in commands.
            if (Run(line))
                Console.WriteLine(ScreenLine());
            else
                Console.WriteLine("commands: " + string.Join(", ", Buttons.Select(b => b.method + (b.arg == null ? "" : " N")).Distinct().Concat(new[] { "Escape", "swipe DX", "wait SECONDS", "pass" })));
        }
    }

    /// <summary>Names the scenes and the PlayerPrefs file, loads the garage and runs its first frame.</summary>
    public static void Boot(string prefsFile)
    {
        // Opened before the scene loads, so Awake and Start already read saved values such as
        // "CurrentLevel".
        PlayerPrefs.Open(prefsFile);
        Engine.Scenes = new Action[] { Garage, Game };
        // Load builds the garage and calls Awake. The frame that follows runs Start and the first
        // Update.
        Engine.Load(0);
        Engine.Frame(FrameTime);
    }

    /// <summary>Carries out one command and runs its frames; false for an unknown command.</summary>
    public static bool Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float number = 0;
        // A number counts only with exactly two words whose second parses as a float. "wait" alone
        // or "swipe 1 2" falls through to the button lookup and is rejected there.
        bool numbered = words.Length == 2 && float.TryParse(words[1], out number);
        if (command.Trim() == "Escape")
        {
            // The key holds only for the frame run at the end of Run, because Engine.Frame clears
            // it after Update.
            Input.key = KeyCode.Escape;
        }
        else if (numbered && words[0] == "swipe")
        {
            // A single touch moved DX along x. Update reads it in the frame below, and Frame then
            // clears it.
            Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(number, 0) } };
        }
        else if (numbered && words[0] == "wait")
        {
            // Starts at 1 because the frame below adds one more. For example, wait 1 gives
            // round(30) = 30, so 29 frames here plus 1 makes 30. Wait 0 still runs one frame.
            for (int i = 1; i < Math.Round(number / FrameTime); i++)
                Engine.Frame(FrameTime);
        }
        else if (command.Trim() == "pass")
        {
            // The physics' part: the player's collider enters the ring that shows now.
            GameObject ring = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<CheckPoint_Trigger>() != null);
            // The first active object tagged Player. In the game scene this is the player object.
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            // CheckPoint_Trigger compares the collider's tag, which the stub's Component.tag
            // forwards from its GameObject.
            if (ring != null && player != null)
                ring.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        }
        else
        {
            // The number is cast to int, truncating toward zero, so "Level_To_Play 3.7" presses
            // Level 3. Without a number the argument is null and matches only buttons registered
            // without one.
            object arg = numbered ? (object)(int)number : null;
            var matching = Buttons.Where(b => words.Length > 0 && b.method == words[0] && Equals(b.arg, arg)).ToList();
            // False only when no button at all has this method and argument. A matching button
            // that is hidden still counts as known: nothing is pressed, but a frame runs and Run
            // returns true.
            if (matching.Count == 0)
                return false;
            // The event system only presses a button that is shown.
            foreach (var b in matching.Where(b => b.button.activeInHierarchy).Take(1))
                b.target.SendMessage(b.method, b.arg);
        }
        // Each recognised command, including a pass with no ring, ends with one frame.
        Engine.Frame(FrameTime);
        return true;
    }

    /// <summary>The scene, the objects shown, each Text, each Image's fill and the camera.</summary>
    public static string ScreenLine()
    {
        // Shown objects are listed in creation order, which is the order of Engine.Objects.
        List<GameObject> shown = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
        string line = "scene " + Engine.SceneIndex + " | shown: " + string.Join(", ", shown.Select(o => o.name));
        line += " | text: " + string.Join(", ", shown.Select(o => o.GetComponent<Text>()).Where(t => t != null).Select(t => t.name + " \"" + t.text + "\""));
        line += " | fill: " + string.Join(", ", shown.Select(o => o.GetComponent<Image>()).Where(i => i != null).Select(i => i.name + " " + i.fillAmount.ToString("F2")));
        // Only the first shown camera is reported.
        Camera camera = shown.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        if (camera != null)
        {
            Vector3 p = camera.transform.position;
            line += string.Format(" | camera: fov {0:F1} at ({1:F2}, {2:F2}, {3:F2})", camera.fieldOfView, p.x, p.y, p.z);
        }
        return line;
    }

    /// <summary>
    /// An object made inactive, or under an inactive parent, stays out of activeInHierarchy, and so
    /// out of button presses and ScreenLine.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        if (parent != null)
            o.transform.SetParent(parent.transform);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// The button is a child of its panel, so Run can press it only while that panel is shown.
    /// </summary>
    static GameObject Button(string name, GameObject panel, GameObject target, string method, object arg = null)
    {
        GameObject button = Make(name, panel);
        Buttons.Add((button, target, method, arg));
        return button;
    }

    /// <summary>Scene 0: the garage and main menu.</summary>
    static void Garage()
    {
        // Load has dropped the old scene's objects, so the old buttons are cleared before new ones
        // are registered.
        Buttons.Clear();
        GameObject services = Make("Services");
        services.AddComponent<RewardedAdsPlacement>().GameId = "1000001";
        services.AddComponent<AdmobManager>();
        services.AddComponent<GoogleAnalyticsV3>();
        services.AddComponent<IAS_Manager>();

        GameObject cam = Make("Main Camera");
        cam.transform.position = new Vector3(0, 2, -6);
        cam.AddComponent<Camera>();
        // Vehicle_selection sits on the camera object, so its transform is the camera's, which
        // swipes orbit around the LookAt point.
        Vehicle_selection v = cam.AddComponent<Vehicle_selection>();
        v.player_lookat = Make("LookAt").transform;
        v.player_lookat.position = new Vector3(0, 1, 0);
        v.cars_in_garage = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // All ten cars start hidden and tagged Player, and the script picks which one to show.
            v.cars_in_garage[i] = Make("Car " + (i + 1), null, false);
            v.cars_in_garage[i].tag = "Player";
        }

        v.Cash_text = Make("Cash").AddComponent<Text>();
        v.DummyLoading = Make("DummyLoading");
        v.Loading = Make("Loading", null, false);
        v.loading_advert_panel = Make("loading_advert_panel", null, false);
        v.not_enough_cash = Make("not_enough_cash", null, false);
        v.not_enough_cash.AddComponent<TextFx.TextFxUGUI>();
        v.LevelLockWarning = Make("LevelLockWarning", null, false);
        v.LevelLockWarning.AddComponent<TextFx.TextFxUGUI>();
        v.NotAvailable = Make("NotAvailable", null, false);

        v.MainMenuPanel = Make("MainMenuPanel");
        Button("Menu_To_Garage", v.MainMenuPanel, cam, "Menu_To_Garage");
        // SoundOff is a child of the Sound_set button and starts hidden.
        v.SoundOff = Make("SoundOff", Button("Sound_set", v.MainMenuPanel, cam, "Sound_set"), false);
        Button("Quit", v.MainMenuPanel, cam, "Quit");

        // Every panel except the main menu starts hidden.
        v.VehicleSelectionPanel = Make("VehicleSelectionPanel", null, false);
        GameObject garage = v.VehicleSelectionPanel;
        Button("Next", garage, cam, "Next");
        Button("Previous", garage, cam, "Previous");
        Button("Zoom", garage, cam, "Zoom");
        Button("reward_panel_open", garage, cam, "reward_panel_open");
        v.back = Button("back", garage, cam, "Back_garage_to_menu");
        v.buy_button = Button("buy_button", garage, cam, "Purchase_vehical");
        v.IAP = Button("IAP", garage, cam, "Purchase_vehical_Via_InApp");
        // The price text is a child of the IAP button, so it hides with it.
        v.IAP_PriceText = Make("IAP price", v.IAP).AddComponent<Text>();
        v.car_select_button = Button("car_select_button", garage, cam, "garage_to_Level");
        v.Price_text = Make("Price", garage).AddComponent<Text>();
        v.speed = Make("speed", garage).AddComponent<Image>();
        v.handling = Make("handling", garage).AddComponent<Image>();
        v.brake = Make("brake", garage).AddComponent<Image>();

        v.LevelSelectionPanel = Make("LevelSelectionPanel", null, false);
        v.Locks = new GameObject[20];
        // Levels 1 to 20 each carry their number as the argument, so "Level_To_Play 4" presses
        // Level 4. Each button holds its lock at Locks[n − 1].
        for (int n = 1; n <= 20; n++)
            v.Locks[n - 1] = Make("Lock " + n, Button("Level " + n, v.LevelSelectionPanel, cam, "Level_To_Play", n));
        Button("Level_To_Garage", v.LevelSelectionPanel, cam, "Level_To_Garage");

        v.QuitPanel = Make("QuitPanel", null, false);
        Button("Quit_Yes", v.QuitPanel, cam, "Quit_Yes");
        Button("RateUs", v.QuitPanel, cam, "RateUs");
        // Quit is registered twice, on the main menu and on the quit panel. Run presses only the
        // first one that is shown.
        Button("Quit", v.QuitPanel, cam, "Quit");

        v.RewardPanel = Make("RewardPanel", null, false);
        // ShowAd goes to the services object, not to the camera's script.
        Button("ShowAd", v.RewardPanel, services, "ShowAd");
        Button("My_Back", v.RewardPanel, cam, "My_Back");
    }

    /// <summary>Scene 1: a mission with its checkpoint rings and the player.</summary>
    static void Game()
    {
        Buttons.Clear();
        GameManager manager = Make("GameManager").AddComponent<GameManager>();
        manager.InstructionText = Make("Instruction").AddComponent<Text>();
        manager.MissionCompletePanel = Make("MissionCompletePanel", null, false);
        CheckPoint checkPoint = Make("CheckPoint").AddComponent<CheckPoint>();
        checkPoint.checkPointObjects = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            // Index 2 is "SSR", index 4 is "SSL" and index 19 is "Last", so rings 3, 5 and 20
            // carry those names. All the others are "Ring n".
            string name = i == 2 ? "SSR" : i == 4 ? "SSL" : i == 19 ? "Last" : "Ring " + (i + 1);
            checkPoint.checkPointObjects[i] = Make(name, checkPoint.gameObject);
            // Each ring's trigger points back to the one CheckPoint, which decides the next ring
            // to show.
            checkPoint.checkPointObjects[i].AddComponent<CheckPoint_Trigger>().checkPoint = checkPoint;
        }
        GameObject player = Make("Player");
        player.tag = "Player";
        // The Collider is what pass hands to the ring's OnTriggerEnter.
        player.AddComponent<Collider>();
    }
}
