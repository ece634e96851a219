using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Starts the game through the host on a fresh PlayerPrefs file; the engine's state is shared.
public abstract class GameTest : IDisposable
{
    protected readonly string _Prefs = Path.GetTempFileName();
    protected readonly StringWriter _Out = new StringWriter();

    protected GameTest()
    {
        File.Delete(_Prefs);
        Console.SetOut(_Out);
        UnityEngine.Random.InitState(7);
        Application.systemLanguage = SystemLanguage.English;
        Host.Boot(_Prefs);
    }

    public void Dispose()
    {
        Engine.Quit();
        File.Delete(_Prefs);
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static void Do(params string[] commands) { foreach (var c in commands) Host.Command(c); }
    protected GameManager Game => Find<GameManager>();
    protected Player Player => Game._Player;
    protected string Screen => Host.Screen();
    protected string Output => _Out.ToString();

    protected void Restart()
    {
        Engine.Quit();
        Host.Boot(_Prefs);
    }
}
