/*
 * Plays the whole game from GameStart through its UI: starting a run, taps, colour changes,
 * crashes, revives and the end panel, checking scene state, UI text, animator states and the log.
 * The EngineTest helpers step frames of 1/60 s, so waits are counts of frames and moving values
 * are checked within ranges. Crash runs without taps until the ball is gone, and the tests that
 * follow it time the revive offer and the end panel from that point.
 */
using AdMob;
using Play.Scene.Impl.Battle;
using UnityEngine;
using Xunit;

public class GameTests : EngineTest
{
    [Fact]
    public void TheStartShowsTheMainPanelWithThePlayerAtTheOrigin() => Fresh(() =>
    {
        Start<GameStart>();
        Assert.NotNull(GameObject.Find("BtnStart"));
        // Before a run the ball rests at the origin and is blue.
        Assert.Equal(Vector2.zero, Scene.Player.Position);
        Assert.Equal(BattleColor.blue, BallColor());
    });

    [Fact]
    public void StartingARunBuildsTheRoadsAndGlidesPlayerAndCameraIn() => Fresh(() =>
    {
        Start<GameStart>();
        Click("BtnStart");
        Assert.Null(GameObject.Find("BtnStart"));
        // On start the roads reach from five units below the ball to at least 30 above.
        Assert.Equal(-5, Scene.LeftLine.FromVertical);
        Assert.True(Scene.RightLine.ToVertical >= 30);
        Wait(0.25f);
        // At 0.25 s the camera's z lies between its start and its end, so it is still gliding in.
        Assert.InRange(Camera.main.transform.position.z, -6.9f, -5.1f);
        Wait(0.3f);
        Assert.InRange(Scene.Player.Position.x, -1.2f, -0.5f);
        // The camera's y trails the ball by 5, compared to three decimals.
        Assert.Equal(Scene.Player.Position.y - 5, Camera.main.transform.position.y, 3);
        Assert.Equal("Base Layer.Show", GameObject.Find("battlepanel(Clone)").GetComponent<Animator>().state);
        Assert.Equal("0", ScoreText);
        Assert.NotNull(GameObject.Find("Click"));
    });

    [Fact]
    public void ARunClimbsEverFasterWithTheScoreAndTheRoadsMovingAlong() => Fresh(() =>
    {
        StartRun();
        float y0 = Scene.Player.Position.y;
        Wait(1);
        float y1 = Scene.Player.Position.y;
        Wait(1);
        float y2 = Scene.Player.Position.y;
        // The second second covers more height than the first, so the climb speeds up.
        Assert.True(y2 - y1 > y1 - y0);
        // The score is the integer part of the height; for example, y2 of 9.7 shows "9".
        Assert.Equal(((int)y2).ToString(), ScoreText);
        // The road behind is trimmed to five whole units below the score.
        Assert.Equal((int)y2 - 5, Scene.LeftLine.FromVertical);
        Assert.True(Scene.LeftLine.ToVertical >= (int)y2 + 30);
    });

    [Fact]
    public void ATapSwitchesLanesWithAJumpButATapMidMoveIsIgnored() => Fresh(() =>
    {
        StartRun();
        Tap();
        // The second tap comes one frame after the first, while the move is still running, so it
        // is ignored and the ball ends on the right lane instead of back on the left.
        Tap();
        Wait(0.1f);
        Assert.InRange(Scene.Player.Position.x, 0.5f, 1.2f);
        Assert.NotNull(GameObject.Find("bluehitright(Clone)"));
        Assert.Contains("AudioSource plays sound_jump", Log.ToString());
        // The camera leaves x 0 as it follows the switch.
        Assert.NotEqual(0, Camera.main.transform.position.x);
    });

    [Fact]
    public void WaterTurnsTheBallItsColour() => Fresh(() =>
    {
        StartRun();
        // Dodges obstacles for up to 40 s until the ball turns red, which must happen on red
        // water.
        Drive(true, () => BallColor() == BattleColor.red, 40);
        ScenePlayer player = Scene.Player;
        BattleLine lane = player.Position.x < 0 ? Scene.LeftLine : Scene.RightLine;
        Assert.Equal(BattleColor.redWater, lane.GetLineInfo(player.Position.y).Color);
        Assert.Equal(BattleUtil.GetHexColor("BA0000FF"), player.ResTransform.Find("Trail").GetComponent<TrailRenderer>().startColor);
    });

    [Fact]
    public void ACrashIntoTheOppositeColourFinishesTheRun() => Fresh(() =>
    {
        StartRun();
        // Crash never taps, so the ball runs into an obstacle of the opposite colour.
        Crash();
        Assert.NotNull(GameObject.Find("bluehitobstracle(Clone)"));
        Assert.Contains("AudioSource plays sound_bomb", Log.ToString());
        Assert.Equal("Base Layer.Close", GameObject.Find("battlepanel(Clone)").GetComponent<Animator>().state);
    });

    [Fact]
    public void TheEndOfARunOffersAReviveThenShowsTheEndPanel() => Fresh(() =>
    {
        StartRun();
        Crash();
        string score = ScoreText;
        Wait(0.4f);
        // At 0.4 s after the crash the revive offer is not up yet; by 0.6 s it is, so BtnQuit can
        // be clicked.
        Assert.Null(GameObject.Find("BtnContinue"));
        Wait(0.2f);
        Click("BtnQuit");
        Assert.Equal(score, TextOf("battleendpanel(Clone)", "TxtScore"));
        // There is no earlier best in a fresh load, so the best equals the score and NewBest is
        // shown.
        Assert.Equal(score, TextOf("battleendpanel(Clone)", "TxtBestScore"));
        Assert.NotNull(GameObject.Find("NewBest"));
        string log = Log.ToString();
        Assert.Contains("TalkingDataGA.OnEvent FinishGame", log);
        Assert.Contains("Social.ReportScore " + score, log);
        Assert.Contains("TalkingDataGA.OnEvent AdInterstitial", log);
        Assert.Contains("InterstitialAd ca-app-pub-0000000000000000/0000000003 shown", log);
    });

    [Fact]
    public void AReviveShowsTheVideoThenRunsOnFromTheOtherLaneAfterTheCountdown() => Fresh(() =>
    {
        StartRun();
        // Crash returns the last position seen before the ball vanished.
        Vector2 crash = Crash();
        Wait(0.6f);
        Click("BtnContinue");
        Assert.Contains("OnAdRewarded", Log.ToString());
        Vector2 revived = Scene.Player.Position;
        // A negative product means the revived ball sits on the other lane from the crash.
        Assert.True(revived.x * crash.x < 0);
        Assert.InRange(revived.y, crash.y, crash.y + 0.2f);
        Assert.NotNull(GameObject.Find("countdowneffect(Clone)"));
        // At 3.9 s the countdown still holds the ball in place; by 4.4 s the effect is gone and
        // the climb has resumed.
        Wait(3.9f);
        Assert.Equal(revived, Scene.Player.Position);
        Wait(0.5f);
        Assert.Null(GameObject.Find("countdowneffect(Clone)"));
        Assert.True(Scene.Player.Position.y > revived.y);
    });

    [Fact]
    public void QuittingGoesBackToTheMainPanelForANewRunFromZero() => Fresh(() =>
    {
        StartRun();
        Crash();
        Wait(0.6f);
        Click("BtnQuit");
        // The first quit leaves the revive offer for the end panel; the second leaves the end
        // panel for the main panel.
        Click("BtnQuit");
        Assert.Equal(Vector2.zero, Scene.Player.Position);
        Click("BtnStart");
        Assert.Equal("0", ScoreText);
        Assert.Equal(-5, Scene.LeftLine.FromVertical);
    });

    [Fact]
    public void TheFourthCrashOfARunGoesStraightToTheEndPanel() => Fresh(() =>
    {
        StartRun();
        Crash();
        // Three revives are allowed: each pass waits for the offer, revives, waits out the 4.1 s
        // countdown and crashes again.
        for (int i = 0; i < 3; i++)
        {
            Wait(0.6f);
            Click("BtnContinue");
            Wait(4.1f);
            Crash();
        }
        Wait(0.6f);
        // After the fourth crash no revive is offered and the end panel comes up directly.
        Assert.Null(GameObject.Find("BtnContinue"));
        Assert.NotNull(GameObject.Find("battleendpanel(Clone)"));
    });

    [Fact]
    public void ARunTyingTheBestScoreIsNoNewBestAndNoInterstitialIsShownUnloaded() => Fresh(() =>
    {
        StartRun();
        // An empty id makes the interstitial load fail during the run.
        AdInterstitialView.Init("");
        Crash();
        // The best is set to the run's score before the end panel reads it, so the run only ties
        // the best.
        LocalStore.BestScore = int.Parse(ScoreText);
        Wait(0.6f);
        Click("BtnQuit");
        Assert.False(Ui("battleendpanel(Clone)", "NewBest").gameObject.activeSelf);
        Assert.Equal(ScoreText, TextOf("battleendpanel(Clone)", "TxtBestScore"));
        // With the interstitial unloaded, no AdInterstitial event is logged at all.
        Assert.DoesNotContain("AdInterstitial", Log.ToString());
    });
}
