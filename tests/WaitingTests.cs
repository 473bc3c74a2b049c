/*
 * Tests the breedhouse countdown against real time. RunOnTheClock ties frames to a stopwatch,
 * while Run only counts simulated frames.
 */
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;
using static Play;

public class WaitingTests
{
    static BreedhouseWaiting Waiting(int slot) => Slot(slot).gameObject.GetComponentsInChildren<BreedhouseWaiting>()[0];

    static void RunOnTheClock(double seconds)
    {
        // Runs one 0.02 s frame, then sleeps 20 ms, and repeats until the stopwatch passes the
        // given number of seconds.
        for (Stopwatch clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < seconds; Thread.Sleep(20)) Engine.Frame(0.02f);
    }

    [Fact]
    public void TheCountdownRaisesTheLevelWhenItEnds()
    {
        NewGame();
        ButterflyData data = Place(0, 0);
        BreedhouseWaiting waiting = Waiting(0);
        waiting.StartWait();
        Run(0.02f);
        // Right after starting, the label reads six seconds and the button shows its not-available
        // color.
        Assert.Equal(("00:00:06", waiting.notAvailableColor), (waiting.timeLabel.text, waiting.button.color));
        RunOnTheClock(3);
        // Halfway through, the mask's x position must lie between 45% and 55% of -0.57.
        Assert.InRange(waiting.mask.transform.localPosition.x, -0.57f * 0.55f, -0.57f * 0.45f);
        RunOnTheClock(3.1);
        // About 6.1 real seconds have passed, so the countdown has ended and the level has risen.
        Assert.Equal(2, data.level);
        Run(0.3f);
        // 0.3 s, which is 15 frames, later the waiting object is hidden.
        Assert.False(waiting.gameObject.activeSelf);
    }

    [Fact]
    public void TheSavedEndOutlivesARestart()
    {
        NewGame();
        Place(0, 0);
        Waiting(0).StartWait();
        Thread.Sleep(1100);
        Scene.Build();
        Waiting(0).StartWait();
        Run(0.02f);
        // After 1.1 s and a rebuild, the label reads five seconds rather than six, so the end time
        // saved before the rebuild is reused.
        Assert.Equal("00:00:05", Waiting(0).timeLabel.text);
    }
}
