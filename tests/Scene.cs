using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's GamePlay scene and keeps what it prints.
/// </summary>
static class Scene
{
    static StringWriter output;

    public static void Load(params (string key, int value)[] prefs)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        Start();
    }

    /// <summary>
    /// Loads the scene again, keeping PlayerPrefs, and runs its first frame.
    /// </summary>
    public static void Start()
    {
        output = new StringWriter();
        Console.SetOut(output);
        Time.timeScale = 1;
        Driver.Register("GamePlay", GamePlayScene.Build);
        Driver.Load("GamePlay");
        Driver.Run(Driver.FrameStep);
    }

    public static LevelSelectionScript OpenLevelSelection(params (string key, int value)[] prefs)
    {
        Load(prefs);
        Driver.Find<MainMenuHandler>().PlayButtonClicked();
        return Driver.Find<LevelSelectionScript>();
    }

    /// <summary>
    /// Presses Play and the card of the level, all levels being unlocked.
    /// </summary>
    public static void Play(int level)
    {
        OpenLevelSelection((MyPlayerPrefs.LevelsUnlocked, GameConstants.TotalLevels)).LevelCardClicked(level);
    }

    public static int Printed(string text)
    {
        return output.ToString().Split(text).Length - 1;
    }
}
