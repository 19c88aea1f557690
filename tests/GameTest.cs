using System;
using System.IO;
using QuadaTix.Framework;
using Renrebex.Sdk;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the program as it is joined: the example's scenes on the engine stand-in's player loop, driven by typed commands.
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Directory.CreateTempSubdirectory("game").FullName;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(output);
    }

    // What the native layer printed so far.
    protected string Output => output.ToString();

    // The native layer's save file.
    protected string SavePath => Path.Combine(DataPath, "userstate.json");

    protected string Save => File.ReadAllText(SavePath);

    protected static GameManager Game => MonoSingleton<GameManager>.Instance;

    protected static NativeInterface Native => NativeInterface.Current;

    protected static string Screen => Host.Screen();

    // Starts the program and runs it until the splash is gone and the save is loaded.
    protected void Boot()
    {
        Scenes.Start(DataPath);
        UnityEngine.Random.InitState(7);
        Host.Frames(120);
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Host.Run(command);
    }

    // Starts a round and waits until the camera has moved in and the tutorial accepts taps.
    protected static void StartRound()
    {
        Run("click Start", "frames 90");
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(DataPath, true);
    }
}
