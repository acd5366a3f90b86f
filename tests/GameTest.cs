using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test starts the game as the start does (Loader, then Home) with its own save folder, and
/// fails if any script threw (the engine logs exceptions, as Unity does, and goes on).
public abstract class GameTest : IDisposable
{
    readonly StringWriter errors = new StringWriter();
    readonly TextWriter oldError = Console.Error;

    protected GameTest()
    {
        string data = Path.Combine(Path.GetTempPath(), "crumb-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("CRUMB_DATA", data);
        Console.SetError(errors);
        // The same draws every run, so a test never depends on luck.
        UnityEngine.Random.InitState(1);
        Game.Start(2);
    }

    protected static void Run(params string[] lines)
    {
        foreach (string l in lines)
            Game.Command(l);
    }

    protected static void Frames(int n) => Game.Frames(n);

    // What the game prints while action runs (Master Audio's [sound] and [music] lines among it).
    protected static string Printed(Action action)
    {
        TextWriter old = Console.Out, printed = new StringWriter();
        Console.SetOut(printed);
        try { action(); } finally { Console.SetOut(old); }
        return printed.ToString();
    }

    public void Dispose()
    {
        Console.SetError(oldError);
        Assert.Equal("", errors.ToString());
    }
}
