/*
 * Checks level progress and tap-sound throttling by placing a butterfly and running simulated
 * frames.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static Play;

public class ProgressTests
{
    [Fact]
    public void IncomeFillsTheLevelAndAFullBarRaisesIt()
    {
        NewGame();
        Place(0, 0);
        // This is half a unit below the 100 maximum, so about one second of income fills the bar.
        // The 0.5 left over carries into level 2, whose maximum is 200, giving a fill of 0.5 / 200
        // = 0.0025.
        Main.levelValue = 99.5;
        Run(1.05f);
        Assert.Equal((2, 0.5, 200d), (Main.level, Main.levelValue, Main.levelValueMax));
        Assert.Equal(("2", 0.0025f), (TopBar.Instance.levelLabel.text, TopBar.Instance.progress.fill.fillAmount));
        Do("list");
        Assert.Equal("Hatch\n<sprite=0> 443", Row(1).buyButton.label.text);
    }

    [Fact]
    public void TappingAButterflyManyTimesInATenthOfASecondPlaysItsSoundOnce()
    {
        NewGame();
        Place(0, 0);
        Main.nectar = 1e6;
        Buy(0, 10);
        // Console output is captured so that the "sound tapPlant" lines can be counted.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        Run(2.5f);
        Do("tap butterfly 0;tap butterfly 0;tap butterfly 0");
        Run(0.06f);
        Do("tap butterfly 0");
        Run(0.06f);
        Do("tap butterfly 0");
        Console.SetOut(console);
        // Three taps in one frame give one sound. A tap 0.06 s later is still inside the tenth of
        // a second and gives none. A tap at 0.12 s gives a second sound.
        Assert.Equal(2, Regex.Matches(output.ToString(), "sound tapPlant").Count);
    }
}
