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

    protected ObstacleManager Obstacles => Find<ObstacleManager>();
    protected House[] Houses => Obstacles._Arr_Section.SelectMany(s => s._Arr_Block).SelectMany(b => b._Arr_House).ToArray();
    protected InputManager Input => Game._UIControl._InputManager;
    protected void StartRun() => Do("click IntroView.OnClickedBtn_Start");
    protected void Ring() => Do("click InputManager.OnClickedBtn_Ring");

    /// Puts the player on the spot and runs one frame, so the triggers there fire.
    protected void MoveTo(Vector3 position)
    {
        position.y = 0;
        Player.transform.position = position;
        Engine.Frame();
    }

    protected ResultView Result => Game._UIControl._ResultView;

    /// The owner that is out chasing.
    protected Enemy Owner => Houses.Select(h => h._Enemy).First(e => e.gameObject.activeInHierarchy && e._Collider.enabled);

    /// Rings the first house, lets its owner out and runs into it.
    protected void CatchByOwner()
    {
        Ring();
        Do("wait 2.6");
        MoveTo(Owner.transform.position);
    }

    /// Plays a run from the intro to the result screen, and looks at it for a second.
    protected void PlayToResult()
    {
        StartRun();
        CatchByOwner();
        Do("click ContinueView.OnClickedBtn_Close", "wait 1");
    }

    protected void Restart()
    {
        Engine.Quit();
        Host.Boot(_Prefs);
    }
}
