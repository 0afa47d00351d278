using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example host in this process with typed commands and returns what it printed.</summary>
public static class Game
{
    public static readonly string PrefsPath = Path.Combine(Path.GetTempPath(), $"hvac-tests-{Environment.ProcessId}.json");

    static Game()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", PrefsPath);
    }

    public static string Run(string scene, params string[] commands)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Host.Run(scene, new StringReader(string.Join("\n", commands)));
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
