/*
 * Starts TestRoad and checks its LineRenderer pieces: 110 in total, left ones between x -2 and -1
 * and right ones between 1 and 2, white below 0, then left blue and right red below 10 with the
 * colours swapped above, the whole spanning y -5 to 50.
 */
using System.Linq;
using Play.Test;
using UnityEngine;
using Xunit;

public class TestRoadTests : EngineTest
{
    [Fact]
    public void TwoRoadsRunFromMinusFiveToFiftyInWhiteBlueAndRed() => Fresh(() =>
    {
        Start<TestRoad>();
        LineRenderer[] pieces = Object.FindObjectsOfType<LineRenderer>();
        Assert.Equal(110, pieces.Length);
        foreach (LineRenderer piece in pieces)
        {
            Vector3 from = piece.GetPosition(0);
            bool left = from.x < 0;
            Assert.InRange(from.x, left ? -2 : 1, left ? -1 : 2);
            // from.y < 10 == left picks blue for a left piece below 10 or a right piece from 10
            // up, and red otherwise.
            string colour = from.y < 0 ? "white" : from.y < 10 == left ? "blue" : "red";
            Assert.Equal(colour, piece.sharedMaterial.name);
        }
        Assert.Equal(-5, pieces.Min(p => p.GetPosition(0).y));
        Assert.Equal(50, pieces.Max(p => p.GetPosition(p.positionCount - 1).y));
    });
}
