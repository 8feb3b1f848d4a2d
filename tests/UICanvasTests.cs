/*
 * Checks UICanvasManager's sizes, whether the pointer is over UI and how locks on the raycaster
 * are counted.
 */
using UI;
using UnityEngine;
using Xunit;

public class UICanvasTests : EngineTest
{
    [Fact]
    public void LayersCoverTheCanvasAndThePointerIsSeenOverUI() => Fresh(() =>
    {
        UICanvasManager canvas = UICanvasManager.Instance;
        Rect layer = canvas.GetUILayer(4).rect;
        // The canvas, the UI size and layer 4's rect all measure 540 by 960.
        Assert.Equal(new[] { 540f, 960f, 540f, 960f, 540f, 960f }, new[] { canvas.UIWidth, canvas.UIHeight, canvas.CanvasWidth, canvas.CanvasHeight, layer.width, layer.height });
        Assert.False(canvas.IsPointerOverGameObject());
        // Pressing on a layer object puts the pointer over UI.
        EngineHost.Press(canvas.GetUILayer(2).gameObject);
        Assert.True(canvas.IsPointerOverGameObject());
    });

    [Fact]
    public void LocksAreCountedPerKey() => Fresh(() =>
    {
        UICanvasManager canvas = UICanvasManager.Instance;
        canvas.Lock("a");
        canvas.Lock("a");
        canvas.Lock("b");
        // Unlocking an unknown key changes nothing; the raycaster stays off until both locks on
        // "a" are released.
        canvas.UnLock("never");
        canvas.UnLock("b");
        canvas.UnLock("a");
        Assert.False(canvas.Raycaster.enabled);
        canvas.UnLock("a");
        Assert.True(canvas.Raycaster.enabled);
    });
}
