/*
 * Checks the SceneLoader singleton: a load of the current scene is skipped unless the reload flag
 * is given, a load requested during another is refused, a listener added twice counts once, an
 * unknown name fails without blocking later loads, and the main panel returns after a reload that
 * follows a run. Errors are read from the captured log.
 */
using System;
using Play.Scene;
using UnityEngine;
using Xunit;

public class SceneLoaderTests : EngineTest
{
    // A context whose name, read first during the load, asks for another load.
    private class ReentrantContext : IContext
    {
        /// <summary>
        /// Makes the nested load request happen only on the first read of Info.
        /// </summary>
        private bool mRead;

        public SceneInfo Info
        {
            get
            {
                if (!mRead)
                {
                    mRead = true;
                    // Asks for a load while the outer one is still in progress; the test expects
                    // it to be refused with an error.
                    SceneLoader.Instance.LoadScene("other", null, true);
                }
                return new SceneInfo(SceneNames.Battle);
            }
        }
    }

    [Fact]
    public void TheSameSceneIsSkippedUnlessReloaded() => Fresh(() =>
    {
        int inited = 0;
        SceneLoader loader = SceneLoader.Instance;
        loader.AddListener(SceneLoaderPhase.SceneInited, () => inited++);
        loader.LoadScene(SceneNames.Battle);
        SceneBase first = loader.CurScene;
        loader.LoadScene(SceneNames.Battle);
        // Loading the current scene again without reload keeps the same scene object.
        Assert.Same(first, loader.CurScene);
        loader.LoadScene(SceneNames.Battle, null, true);
        Assert.NotSame(first, loader.CurScene);
        // Two inits: the first load and the reload, not the skipped one.
        Assert.Equal(2, inited);
    });

    [Fact]
    public void ALoadIsRefusedWhileOneRunsAndListenersAreAddedOnce() => Fresh(() =>
    {
        int inited = 0;
        Action listener = () => inited++;
        SceneLoader loader = SceneLoader.Instance;
        loader.AddListener(SceneLoaderPhase.SceneInited, listener);
        // Adding the same delegate twice still counts one init per load.
        loader.AddListener(SceneLoaderPhase.SceneInited, listener);
        loader.LoadScene(SceneNames.Battle, new ReentrantContext());
        Assert.Contains("Error: Scene is Loading!", Log.ToString());
        Assert.Equal(1, inited);
        loader.RemoveListener(SceneLoaderPhase.SceneInited, listener);
        loader.LoadScene(SceneNames.Battle, null, true);
        // After removal the reload does not touch the count.
        Assert.Equal(1, inited);
    });

    [Fact]
    public void AnUnknownSceneFailsWithoutBlockingTheNextLoad() => Fresh(() =>
    {
        SceneLoader loader = SceneLoader.Instance;
        loader.LoadScene("nowhere");
        Assert.Contains("Error: No scene named nowhere", Log.ToString());
        // The failed load leaves no current scene and clears the loading state, so the next load
        // goes through.
        Assert.Null(loader.CurScene);
        loader.LoadScene(SceneNames.Battle);
        Assert.False(loader.IsLoadingScene);
        Assert.Equal(SceneNames.Battle, loader.CurScene.Info.SceneName);
    });

    [Fact]
    public void ReloadingAfterARunShowsTheMainPanelAgain() => Fresh(() =>
    {
        StartRun();
        Crash();
        Wait(0.6f);
        Click("BtnQuit");
        Click("BtnQuit");
        SceneLoader.Instance.LoadScene(SceneNames.Battle, null, true);
        // The main panel appears only after a frame is stepped.
        EngineHost.Step(STEP);
        Assert.NotNull(GameObject.Find("BtnStart"));
    });
}
