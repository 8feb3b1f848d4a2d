using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Play.Scene;
using Play.Scene.Impl.Battle;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs each test as a new start of the program would: in a fresh load of the game, the stand-ins
/// and these tests, with the log caught and the random seed set; the host's helpers drive frames.
/// </summary>
public abstract class EngineTest
{
    protected const float STEP = 1f / 60f;
    protected StringWriter Log = new StringWriter();

    protected static void Fresh(Action body)
    {
        AssemblyLoadContext context = new FreshContext();
        Type type = context.LoadFromAssemblyName(typeof(EngineTest).Assembly.GetName()).GetType(body.Method.DeclaringType.FullName);
        object target = body.Target is EngineTest ? Activator.CreateInstance(type) : type.GetField("<>9").GetValue(null);
        type.GetMethod(body.Method.Name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    private class FreshContext : AssemblyLoadContext
    {
        public FreshContext() : base(true)
        {
        }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return name.Name == "Game" || name.Name == "Stubs" || name.Name == "Tests" ? LoadFromAssemblyPath(path) : null;
        }
    }

    protected EngineTest()
    {
        Console.SetOut(Log);
        UnityEngine.Random.InitState(1);
    }

    protected static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / STEP); i > 0; i--)
        {
            EngineHost.Step(STEP);
        }
    }

    protected static void Tap()
    {
        EngineHost.Press(null);
        EngineHost.Step(STEP);
    }

    protected static void Click(string name)
    {
        GameObject.Find(name).GetComponents<Button>().Single().onClick.Invoke();
        EngineHost.Step(STEP);
    }

    protected static T Start<T>() where T : MonoBehaviour
    {
        T start = new GameObject(typeof(T).Name).AddComponent<T>();
        EngineHost.Step(STEP);
        return start;
    }

    protected static Transform Ui(string name, params string[] path)
    {
        return path.Aggregate(GameObject.Find(name).transform, (parent, child) => parent.Find(child));
    }

    protected static string TextOf(string name, params string[] path)
    {
        return Ui(name, path).GetComponent<Text>().text;
    }

    protected static BattleScene Scene { get { return (BattleScene)SceneLoader.Instance.CurScene; } }

    protected static string ScoreText { get { return TextOf("battlepanel(Clone)", "Top", "TxtScore"); } }

    protected static void StartRun()
    {
        Start<GameStart>();
        Click("BtnStart");
        Wait(0.5f);
    }

    protected static BattleColor BallColor()
    {
        return Scene.Player.ResTransform.Find("Circle").GetComponent<SpriteRenderer>().color.r > 0.5f ? BattleColor.red : BattleColor.blue;
    }

    /// <summary>
    /// Runs frames until done or the time is up; with dodge, taps whenever the obstacle colour
    /// lies within one unit ahead on the ball's lane.
    /// </summary>
    protected static void Drive(bool dodge, Func<bool> done, float seconds)
    {
        for (int i = (int)(seconds / STEP); i > 0 && !done(); i--)
        {
            ScenePlayer player = Scene.Player;
            if (dodge && player != null)
            {
                BattleLine lane = player.Position.x < 0 ? Scene.LeftLine : Scene.RightLine;
                BattleColor obstacle = BattleUtil.GetObstracleColor(BallColor());
                if (Enumerable.Range(0, 5).Any(k => lane.GetLineInfo(player.Position.y + k * 0.25f).Color == obstacle))
                {
                    EngineHost.Press(null);
                }
            }
            EngineHost.Step(STEP);
        }
        Assert.True(done());
    }

    /// <summary>
    /// Runs on without a tap until the ball crashes; gives where it was last seen.
    /// </summary>
    protected static Vector2 Crash()
    {
        Vector2 last = Scene.Player.Position;
        Drive(false, () =>
        {
            if (Scene.Player != null)
            {
                last = Scene.Player.Position;
            }
            return Scene.Player == null;
        }, 30);
        return last;
    }
}
