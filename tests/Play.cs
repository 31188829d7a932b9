using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A run of the game as the example starts it: scene 0, typed commands, the printed log.
public abstract class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();
    readonly string prefs = Path.GetTempFileName();

    protected Play()
    {
        Console.SetOut(log);
        Commands.Start(prefs);
    }

    protected void Run(params string[] lines)
    {
        foreach (var line in lines) Commands.Run(line);
    }

    // What the run printed since the last call.
    protected string Log()
    {
        var text = log.ToString();
        log.GetStringBuilder().Clear();
        return text;
    }

    protected static GameObject Find(string name) => Host.FindAny(name);

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }
}
