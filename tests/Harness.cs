using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does, with its saved game in a temporary folder, and sends the
/// player's commands.
/// </summary>
public static class Harness
{
    public const string LowerCenter = "Garage/tk2dCamera/Anchor (LowerCenter)";
    public const string Upgrades = LowerCenter + "/UpgradeButtons";
    public const string Paint = "Garage/tk2dCamera/Anchor (LowerLeft)/PaintButtons";
    public const string Map = "Garage/tk2dCamera/Anchor (MiddleCenter)/map";
    public const string TutorialBox = "Garage/tk2dCamera/Anchor (LowerLeft)/tutorial_1";

    static Harness()
    {
        Scenes.Register();
        Environment.SetEnvironmentVariable("DRAGRACE_DATA", Path.Combine(Path.GetTempPath(), "dragrace-tests-" + Environment.ProcessId));
    }

    /// <summary>A fresh start, with a new saved game unless keepSave; after 60 frames the garage is shown.</summary>
    public static void Start(bool keepSave = false, string culture = "en-US", int frames = 60)
    {
        Player.Reset();
        if (!keepSave && Directory.Exists(Application.persistentDataPath))
            Directory.Delete(Application.persistentDataPath, true);
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        LocalizationManager.instance = null;
        SceneManager.LoadScene("loading");
        Player.Frames(frames);
    }

    /// <summary>Runs the commands, one a line, and returns what they print.</summary>
    public static string Do(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
            output += Player.Command(command);
        return output;
    }

    public static GameObject Find(string path)
    {
        GameObject go = Player.Find(path);
        Assert.True(go != null, "no object " + path);
        return go;
    }

    public static string Text(string path) => Find(path).GetComponent<tk2dTextMesh>().text;

    public static bool Active(string path) => Find(path).activeInHierarchy;

    public static CommonScript Common => CommonScript.i;
}
