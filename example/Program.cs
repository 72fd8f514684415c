/*
 * Plays one scripted session through the GamePlay scene: it registers and loads the scene, then
 * alternates actions with Wait or Press. Each Wait or Press runs simulated frames through Show,
 * which prints the visible screens and the objective text. The steps rely on the tree
 * GamePlayScene.Build makes, such as card children, the PickUpSpot and scripts found by type, so a
 * change to one side needs the other.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does Unity's part, loading the GamePlay scene and playing one session on it as a
/// player would. Usage: dotnet run --project example [-- LEVEL]
/// </summary>
public static class Program
{
    /// <summary>
    /// Show prints these names when an object so named is active in its hierarchy. Many are the
    /// field names Fill gives to placeholders.
    /// </summary>
    static readonly string[] screens = { "MainMenu", "robot", "converter", "jet", "rateUsDialogue", "aboutUsDialogue", "settingsDialogue", "storeDialogue", "LevelSelection", "SimpleLevels", "RobotSelection", "CutScene", "PlayContent", "ObjectiveDialogue", "Joystick", "jetMap", "finalSpot", "PauseMenu", "Enemy", "cutSceneCam", "WalkingPerson", "pickingSpot", "realInjuredPerson", "TrafficCar" };

    public static void Main(string[] args)
    {
        // Optional level index, 0 when absent; int.Parse throws on text that is not a number.
        int level = args.Length > 0 ? int.Parse(args[0]) : 0;
        Driver.Register("GamePlay", GamePlayScene.Build);
        Driver.Load("GamePlay");
        Wait("wait through the loading fade", 0.5f);
        Wait("watch the menu animation", 5.5f);
        Wait("watch the menu animation", 3);
        Driver.Hold(KeyCode.Escape);
        Wait("hold Escape", 2.5f);
        Driver.Release(KeyCode.Escape);
        // The first GUI entry in brackets is taken as a link and its text is clicked. First throws
        // if the Escape hold produced none.
        string link = Driver.Gui.First(item => item.StartsWith("[")).Trim('[', ']');
        Driver.Click(link);
        // One frame is enough, because Click holds the text only until the end of the next frame's
        // OnGUI.
        Wait("click " + link, Driver.FrameStep);
        MainMenuHandler menu = Driver.Find<MainMenuHandler>();
        Press("About", menu.AboutUsClicked);
        Press("Settings", menu.SettingsClicked);
        Press("Store", menu.StoreClicked);
        Press("Play", menu.PlayButtonClicked);

        LevelSelectionScript selection = Driver.Find<LevelSelectionScript>();
        // Indices above TotalLevels go through the Contracts panel. Otherwise an active Lock,
        // child 0 of the card, sends a locked card through the video route.
        if (level > GameConstants.TotalLevels)
        {
            Press("Contracts", selection.ContractsButtonUp);
            Press("card " + level, () => selection.LevelCardClicked(level));
        }
        else if (selection.levelCards.GetChild(level).GetChild(0).gameObject.activeSelf)
        {
            Press("watch a video for locked card " + level, () => selection.watchVideoToPlay(level));
        }
        else
        {
            Press("card " + level, () => selection.LevelCardClicked(level));
        }
        Wait("wait for the cut scene", 3);
        Wait("wait through the cut scene", 22);
        Press("OK", Driver.Find<ObjectiveDialogueHandler>().OkButtonClicked);

        MiniGun_FireScript_Handler gun = Driver.Find<MiniGun_FireScript_Handler>();
        gun.fireButton_State(true);
        Wait("hold fire on the enemy", 2.5f);
        gun.fireButton_State(false);
        Wait("release fire", 0.5f);
        // The distance drops to 0, below the radii sum of 2, so the next frame sends
        // OnTriggerEnter to both bodies.
        Driver.Find("Player").transform.position = Driver.Find("PickUpSpot").transform.position;
        Wait("move into the pick-up spot", 0.5f);

        PauseHandler pause = Driver.Find<PauseHandler>();
        Press("Pause", () => pause.gameObject.SetActive(true));
        Press("Resume", pause.ResumeClicked);
        Press("Pause", () => pause.gameObject.SetActive(true));
        Press("Home", pause.HomeClicked);
    }

    static void Press(string button, Action click)
    {
        Console.WriteLine("> " + button);
        click();
        // 0.1 s is Math.Round(0.1 / FrameStep) = 6 frames.
        Show(0.1f);
    }

    static void Wait(string step, float seconds)
    {
        Console.WriteLine("> " + step + " (" + seconds + " s)");
        Show(seconds);
    }

    /// <summary>
    /// Runs the frames, then prints the screens shown and the objective text.
    /// </summary>
    static void Show(float seconds)
    {
        Driver.Run(seconds);
        var shown = Driver.Objects.Where(o => o.activeInHierarchy && (screens.Contains(o.name) || o.name.EndsWith("PersonInHand"))).Select(o => o.name).ToList();
        float alpha = Driver.Find<LoadingHandler>().LoadingLayer.color.a;
        if (alpha > 0)
        {
            shown.Insert(0, "loading layer (alpha " + alpha.ToString("0.00") + ")");
        }
        // Clones are counted by name whether or not they are active; three copies of one object
        // print as its name with (Clone) x3.
        shown.AddRange(Driver.Objects.Where(o => o.name.EndsWith("(Clone)")).GroupBy(o => o.name).Select(g => g.Key + " x" + g.Count()));
        Console.WriteLine("  shown: " + string.Join(", ", shown));
        Console.WriteLine("  objective: " + Driver.Find<ObjectiveDialogueHandler>().objectiveTextField.text);
    }
}
