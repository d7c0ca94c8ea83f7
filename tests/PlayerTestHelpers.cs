using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The knife program started as the player starts it (its own scene builders, Splash, offline config) and
/// driven through the player's commands; plus a player's eye for where the stuck knives are.
/// </summary>
public class KnifeGame
{
    public readonly Commands commands = new Commands(TextWriter.Null);
    public KHGameOperator op;
    public KHUIController ui;
    public KHKnifeController knives;
    public Transform dynamic;

    /// <summary>
    /// A fresh world (or the given saved-data folder, as a new run of the app) up to MainGame's menu; with a
    /// version link the start-up downloads the config (online).
    /// </summary>
    public static KnifeGame Start(string dataFolder = null, string versionLink = null)
    {
        if (dataFolder == null)
        {
            TestWorld.Reset();
        }
        else
        {
            EngineHost.Reset(dataFolder);
        }
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        KnifeScenes.Register(versionLink);
        SceneManager.LoadScene("Splash");
        KnifeGame game = new KnifeGame();
        Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(KHUIController)) != null, 10f));
        EngineHost.Step();
        game.op = (KHGameOperator)UnityEngine.Object.FindObjectOfType(typeof(KHGameOperator));
        game.ui = game.op.uiController;
        game.knives = game.op.knifeController;
        game.dynamic = game.op.Dynamic.transform;
        return game;
    }

    public void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            commands.Run(line);
        }
    }

    public static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    /// <summary>
    /// Plays Play (or the challenge button) and waits for the level's music to start the board.
    /// </summary>
    public void Begin(string button = "PlayButton")
    {
        Run("click Canvas/MenuCanvas/" + button);
        Assert.True(EngineHost.RunUntil(() => op.boardController.isPlayable, 3f));
    }

    /// <summary>
    /// Taps when no knife in the board will be at its bottom in the next frames (or, onto a knife, when one
    /// will be there), waiting at most 3 s, then waits until the knife has hit something. True when it stuck.
    /// </summary>
    public bool Throw(bool ontoAKnife = false)
    {
        float last = dynamic.eulerAngles.z;
        EngineHost.RunUntil(() =>
        {
            float z = dynamic.eulerAngles.z, turn = Delta(z, last);
            last = z;
            return ontoAKnife ? StuckKnives().Any(a => Math.Abs(Delta(a + 1.5f * turn, 0f)) < 3f)
                : StuckKnives().All(a => Enumerable.Range(0, 4).All(k => Math.Abs(Delta(a + k * turn, 0f)) > 8f));
        }, 3f);
        Run("tap");
        if (!Field<bool>(knives, "throwKnifeCompleted"))
        {
            EngineHost.RunUntil(() => Field<bool>(knives, "throwKnifeCompleted"), 1f);
        }
        return knives.knifeScript.GetComponent<PolygonCollider2D>().enabled;
    }

    /// <summary>
    /// Throws until every knife of the level is in; a knife that hits a knife is taken back with Continue.
    /// </summary>
    public void WinLevel()
    {
        for (int i = 0; i < 60 && knives.currentIndex < knives.numKnives; i++)
        {
            if (!Throw())
            {
                Assert.True(EngineHost.RunUntil(() => ui.continueCanvas.activeSelf, 1f));
                Run("click Canvas/ContinueCanvas/ContinueButton");
                Assert.True(EngineHost.RunUntil(() => KHGameOperator.gamePlayable, 2f));
            }
        }
        Assert.Equal(knives.numKnives, knives.currentIndex);
    }

    /// <summary>
    /// Angles of the knives in the board seen from its centre, 0 at the bottom where a thrown knife lands.
    /// </summary>
    public float[] StuckKnives()
    {
        Vector3 c = dynamic.position;
        return InBoard<KHKnifeScript>().Select(k => k.transform).Select(t => (float)(Math.Atan2(t.position.x - c.x, c.y - t.position.y) * 180.0 / Math.PI)).ToArray();
    }

    /// <summary>
    /// The board's things of that kind: knives, fruits.
    /// </summary>
    public T[] InBoard<T>()
    {
        return Enumerable.Range(0, dynamic.childCount).Select(i => dynamic.GetChild(i).GetComponent<T>()).Where(c => c != null).ToArray();
    }

    static float Delta(float a, float b)
    {
        return ((a - b) % 360f + 540f) % 360f - 180f;
    }
}
