using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example host in this process with typed commands and returns what it printed.</summary>
public static class Game
{
    public static readonly string PrefsPath = Path.Combine(Path.GetTempPath(), $"hvac-tests-{Environment.ProcessId}.json");

    static Game()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", PrefsPath);
    }

    /// <summary>Starts the scene with every control the tests hold let go.</summary>
    public static string Run(string scene, params string[] commands)
    {
        foreach (string control in new[] { "<Gamepad>/leftStick", "<Keyboard>/leftShift", "<Mouse>/delta", "<Mouse>/rightButton" })
            UnityEngine.InputSystem.InputSystem.SetControl(control, Vector2.zero);
        return Capture(() => Host.Start(scene)) + Do(commands);
    }

    public static string Do(params string[] commands)
    {
        return Capture(() =>
        {
            foreach (string command in commands) Host.Execute(command);
        });
    }

    /// <summary>The line that `show NAME` prints.</summary>
    public static string Show(string name)
    {
        return Do("show " + name).Split('\n')[1];
    }

    /// <summary>Whether `show NAME` says the object is active.</summary>
    public static bool Active(string name)
    {
        return Show(name).Contains(name + ": active");
    }

    public static string Text(string name)
    {
        return Find<TMP_Text>(name).text;
    }

    public static T Find<T>(string name)
    {
        return Engine.SceneObjects.First(go => go.name == name).GetComponent<T>();
    }

    private static string Capture(Action action)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
