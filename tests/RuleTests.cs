/*
 * Checks the edge rules behind the jobs: where a ring stops, what an unfinished cleaning costs,
 * and where a title swipe counts.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The rules the jobs rest on
public class RuleTests : Session
{
    [Fact]
    public void ARingThatStopsCloseToATargetRicochetsAndOneThatStopsFarFromAllMisses()
    {
        // A throw to 686 stops near Target 1 without landing on it, so the ring is sent back below
        // y -2.5; a throw to 480 stops far from every target and misses.
        Play("press DesertRingToss", "down 540 288", "move 540 686", "up", "wait 2");
        Assert.True(Object.FindObjectOfType<RingManager>().transform.position.y < -2.5f);//sent back from target 1
        string screen = Play("wait 1.5", "down 540 288", "move 540 480", "up", "wait 3");
        Assert.Contains("image Ring Shot 1: miss", screen);
        Assert.Contains("image Ring Shot 2: miss", screen);
        Assert.Contains("text Ring Points: 0", screen);
    }

    [Fact]
    public void CleaningCutShortByTheCountdownWaitsTwoSecondsForEachPercentLeft()
    {
        // The countdown ends with half the debris left: 50 percent times 2 seconds gives about
        // 1:40.
        string screen = Play(CleanHalf, "up", "wait 20");
        Assert.Matches("text Ocean Countdown: 1:(38|39|40)", screen);
        Assert.DoesNotContain("button OceanArchery", screen);
    }

    [Fact]
    public void ASwipeOutsideTheTitleBandDoesNotTurnTheMenu()
    {
        // A swipe at y 300 leaves Play in front.
        string screen = Play("down 300 300", "move 700 300", "up", "wait 2");
        Assert.Matches(@"image Play: none fill 1\.00 at \(540\.00, 1460\.00\)", screen);
    }
}
