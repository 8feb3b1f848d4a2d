/*
 * Checks single game rules apart from a full run: BattleWater and LineView pools, EventDispatcher
 * ordering, building and trimming a BattleLine, the colour rules in BattleUtil, and BattleModel's
 * change events and revive limit. The two tests that touch only plain objects run without Fresh.
 */
using System;
using System.Collections.Generic;
using Common.Event;
using Play.Scene.Impl.Battle;
using UnityEngine;
using Xunit;

public class RulesTests : EngineTest
{
    [Fact]
    public void PoolsHandBackWhatWasReleasedUnderItsKey() => Fresh(() =>
    {
        BattleWater blue = BattleWater.Create(BattleColor.blueWater);
        BattleWater.Release(blue);
        Assert.False(blue.ResGameObject.activeSelf);
        // The pool is keyed by colour, so a red create does not reuse the released blue water,
        // while a blue create does.
        Assert.NotSame(blue, BattleWater.Create(BattleColor.redWater));
        Assert.Same(blue, BattleWater.Create(BattleColor.blueWater));
        Assert.True(blue.ResGameObject.activeSelf);
        LineView view = LineView.Create();
        LineView.Release(view);
        Assert.Same(view, LineView.Create());
    });

    [Fact]
    public void HandlersRunInOrderAndARemovalDuringADispatchIsSafe()
    {
        EventDispatcher dispatcher = new EventDispatcher();
        List<string> calls = new List<string>();
        Action<IEvent> second = evt => calls.Add("second " + evt.Data);
        Action<IEvent> first = evt =>
        {
            calls.Add("first " + evt.Data);
            // Removing the second handler during a dispatch still lets it run in that dispatch,
            // giving "second 1"; it is absent only from the next one.
            dispatcher.RemoveEventListener("shake", second);
        };
        dispatcher.AddEventListener("shake", first);
        dispatcher.AddEventListener("shake", second);
        dispatcher.Dispatch("shake", 1);
        dispatcher.Dispatch("shake", 2);
        // A dispatch with no listeners for its name adds nothing to calls.
        dispatcher.Dispatch("finish");
        Assert.Equal(new[] { "first 1", "second 1", "first 2" }, calls);
    }

    [Fact]
    public void ALineIsBuiltAndFreedByWholeUnits() => Fresh(() =>
    {
        BattleLine line = new BattleLine(0.1f, 10, -1.2f, -0.5f, 0);
        line.SetMaterial(BattleColor.white, new Material());
        line.SetMaterial(BattleColor.red, new Material());
        // The first LineTo fills units 0 to 9 with white and the second fills 10 and 11 with red;
        // 12 is the end and has no unit, so reading it throws.
        line.LineTo(10, BattleColor.white);
        line.LineTo(12, BattleColor.red);
        Assert.Equal(12, line.ToVertical);
        Assert.Equal(BattleColor.white, line.GetLineInfo(9.9f).Color);
        Assert.Equal(BattleColor.red, line.GetLineInfo(10).Color);
        Assert.Throws<KeyNotFoundException>(() => line.GetLineInfo(12));
        LineInfo last = line.GetLineInfo(11);
        // The info for unit 11 holds at least 11 points; a position past its unit gives the last
        // point, while 11.5 within the unit gives a y of 11.5.
        Assert.Equal(last.Points[10], last.GetPosition(12.5f));
        Assert.Equal(11.5f, last.GetPosition(11.5f).y, 5);
        line.deleteTo(4);
        // Trimming to a lower unit after trimming to 4 restores nothing, so FromVertical stays 4
        // and unit 3 stays gone.
        line.deleteTo(2);
        Assert.Equal(4, line.FromVertical);
        Assert.Throws<KeyNotFoundException>(() => line.GetLineInfo(3));
        Assert.Equal(BattleColor.white, line.GetLineInfo(4).Color);
    });

    [Fact]
    public void ColoursBlockAndPassAsTheBallsColourSays()
    {
        Assert.Equal(BattleColor.red, BattleUtil.GetObstracleColor(BattleColor.blue));
        Assert.Equal(BattleColor.blue, BattleUtil.GetObstracleColor(BattleColor.red));
        Assert.Equal(new[] { BattleColor.red, BattleColor.white }, BattleUtil.GetPassableColors(BattleColor.red));
        // Water and white are not ball colours, so both calls throw; Assert.Throws needs the
        // thrown type to be exactly Exception.
        Assert.Throws<Exception>(() => BattleUtil.GetObstracleColor(BattleColor.blueWater));
        Assert.Throws<Exception>(() => BattleUtil.GetPassableColors(BattleColor.white));
        Assert.Equal(new Color(186 / 255f, 0, 0, 1), BattleUtil.GetHexColor("BA0000FF"));
        // Hex digits that cannot be read give 0 for that channel.
        Assert.Equal(new Color(0, 0, 0, 1), BattleUtil.GetHexColor("zz0000FF"));
    }

    [Fact]
    public void TheModelTellsOnlyOfChangesAndAllowsThreeRevives()
    {
        BattleModel model = new BattleModel();
        int updates = 0;
        model.AddEventListener(BattleModelEvent.SCORE_UPDATE, evt => updates++);
        model.AddEventListener(BattleModelEvent.PLAYER_COLOR_UPDATE, evt => updates += 10);
        // Setting a value equal to the current one fires nothing: 0 and blue are silent, 3 adds 1
        // and red adds 10, giving 11.
        model.Score = 0;
        model.Score = 3;
        model.PlayerColor = BattleColor.blue;
        model.PlayerColor = BattleColor.red;
        Assert.Equal(11, updates);
        model.AdReviveCount = 2;
        Assert.True(model.HasAdReviveTimes());
        // Revives remain while the count is below 3.
        model.AdReviveCount = 3;
        Assert.False(model.HasAdReviveTimes());
        // Reset restores the blue ball and the revive allowance.
        model.Reset();
        Assert.Equal(BattleColor.blue, model.PlayerColor);
        Assert.True(model.HasAdReviveTimes());
    }
}
