using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: registers the scenes and prefabs, loads the loading scene and plays the Unity
/// player's part on the commands read from standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("loading");
        Player.Run(Console.In, Console.Out);
    }
}
