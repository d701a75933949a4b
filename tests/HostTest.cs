using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new run of the example host, with the engine's static state reset, and
/// drives it with the host's own commands. What the stand-ins print is kept in Out.
/// </summary>
public abstract class HostTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected HostTest()
    {
        Console.SetOut(output);
        Host.Start();
    }

    public void Dispose() => Console.SetOut(console);

    protected string Out => output.ToString();

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Host.Run(command);
    }

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>Picks car 1..4 and task 0..5 in the level selection, then loads the gameplay scene.</summary>
    protected static void Play(int car, int task, params string[] thenCommands)
    {
        Run("load LevelSelection", "wait 0.1", "click LevelSelection SelectLevel " + car, "click LevelSelection LevelHandler " + task, "wait 0.1");
        Run(thenCommands);
    }
}
