/*
 * Drives the butterfly list through the shared Play helpers, passing commands such as list, buy,
 * x10, tap slot, scroll and close to Do as one semicolon-separated string. The tests check price
 * formatting, each row's stage text and buttons, what an upgrade needs, the x10 button, the badge,
 * scrolled-out rows and the tutorial.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

public class ListTests
{
    [Fact]
    public void PricesReadInThousandsFromOneThousandOn()
    {
        // From 1000 on, an amount is divided by the matching power of a thousand and shown with
        // one decimal, so 1234 gives 1.2K and 2.5e6 gives 2.5M.
        Assert.Equal(("999", "1.0K", "1.2K", "2.5M", "3.0B", "4.0T"), (999d.ToCurrency(), 1000d.ToCurrency(), 1234d.ToCurrency(), 2.5e6.ToCurrency(), 3e9.ToCurrency(), 4e12.ToCurrency()));
    }

    [Fact]
    public void ARowShowsItsButterflysStage()
    {
        NewGame();
        Do("list");
        Assert.Equal(("Species A", "Egg", "Hatch\n<sprite=0> 33"), (Row(0).titleLabel.text, Row(0).descriptionLabel.text, Row(0).buyButton.label.text));
        Assert.Equal("Require\nlevel 2", Row(1).buyButton.label.text);
        Do("buy 0;list");
        Assert.Equal(("Egg", "Hatch"), (Row(0).descriptionLabel.text, Row(0).buyButton.label.text));
        Do("tap slot 0;list");
        // Caterpillar levels run from 1 to 5, so at level 1 the bar fills to 1/5 = 0.2.
        Assert.Equal(("Caterpillar   <color=#E68228><b>LVL 1/5", "Upgrade\n<sprite=0> 33", 0.2f), (Row(0).descriptionLabel.text, Row(0).buyButton.label.text, Row(0).progress.fill.fillAmount));
        Main.nectar = 1e6;
        Buy(0, 7);
        // Seven more upgrades reach level 8, shown as 3/5 because chrysalis levels run from 6 to
        // 10.
        Assert.Equal("Chrysalis   <color=#E68228><b>LVL 3/5", Row(0).descriptionLabel.text);
        Buy(0, 5);
        // Five more reach level 13, shown as 3/40 because butterfly levels run from 11 to 50; the
        // upgrade price there is 99.
        Assert.Equal(("Butterfly   <color=#E68228><b>LVL 3/40", "Upgrade\n<sprite=0> 99"), (Row(0).descriptionLabel.text, Row(0).buyButton.label.text));
    }

    [Fact]
    public void AnUpgradeNeedsTheNectarAndTheLevel()
    {
        NewGame();
        ButterflyData data = Place(0, 0);
        Main.nectar = 32;
        Do("list;buy 0");
        // Upgrading from level 1 costs 33, so with 32 nectar neither the level nor the nectar
        // changes.
        Assert.Equal((1, 32d), (data.level, Main.nectar));
        Main.nectar = 1000;
        Do("buy 1");
        Assert.False(Main.butterflies.sorted.ContainsKey(1));
        Do("buy 0");
        Assert.Equal((2, 1000d - 33), (data.level, Main.nectar));
        Do("close;buy 0");
        Assert.Equal(2, data.level);
    }

    [Fact]
    public void X10BuysTheNextLevelsAfterAnUpgradeAndTheRowMovesOnAtFifty()
    {
        NewGame();
        ButterflyData data = Place(0, 0);
        Main.nectar = 1e6;
        Do("list;x10 0;buy 0");
        Assert.Equal(2, data.level);
        double price = ButterflyData.GetPrice(0, 2);
        // The x10 label shows ten times the price at the current level, which is also what x10
        // takes at the next assert.
        Assert.Equal("x10\n<sprite=0> " + (price * 10).ToCurrency(), Row(0).buy10xButton.label.text);
        Do("x10 0");
        Assert.Equal((12, 1e6 - 33 - price * 10), (data.level, Main.nectar));
        Run(0.02f);
        Assert.Equal("x10\n<sprite=0> " + (ButterflyData.GetPrice(0, 12) * 10).ToCurrency(), Row(0).buy10xButton.label.text);
        Buy(0, 28);
        Assert.Equal(("x10", 40), (Row(0).buy10xButton.label.text.Substring(0, 3), data.level));
        // An x10 from level 40 reaches 50, the last level, after which the row offers a second egg
        // of the species, titled #2.
        Do("x10 0");
        Run(0.02f);
        Assert.Equal(50, data.level);
        Assert.Equal(("Species A #2", "Hatch"), (Row(0).titleLabel.text, Row(0).buyButton.label.text));
    }

    [Fact]
    public void TheBadgeShowsWhenARowBecomesAffordableWhileTheListIsClosed()
    {
        NewGame();
        Assert.True(List.Instance.butterflies.badge.activeSelf);
        Main.nectar = 0;
        Run(0.02f);
        Assert.False(List.Instance.butterflies.badge.activeSelf);
        Do("list");
        Main.nectar = 100;
        Run(0.02f);
        // While the list is open, the badge stays off even when a row becomes affordable.
        Assert.False(List.Instance.butterflies.badge.activeSelf);
        Main.nectar = 0;
        Do("close");
        Run(0.02f);
        Main.nectar = 100;
        Run(0.02f);
        Assert.True(List.Instance.butterflies.badge.activeSelf);
    }

    [Fact]
    public void RowsScrolledOutOfViewAreSwitchedOff()
    {
        NewGame();
        Do("scroll 100");
        Assert.Equal((false, true), (Row(0).gameObject.activeSelf, Row(2).gameObject.activeSelf));
        // A buy on a switched-off row changes nothing, and Do returns this message instead.
        Assert.Equal("row 0 is not shown\n", Do("list;buy 0"));
        Do("scroll -100");
        Assert.True(Row(0).gameObject.activeSelf);
    }

    [Fact]
    public void TheTutorialWalksANewGameThroughItsStepsOnce()
    {
        NewGame(tutorial: true);
        Main.level = 2;
        Main.nectar = 1000;
        Do("list;buy 1");
        Assert.False(Main.butterflies.sorted.ContainsKey(1));
        Do("buy 0;tap slot 1;tap slot 1;list");
        Assert.True(Tutorial.IsOnStep(TutorialStep.ClickOnUpgradeButterflyTab));
        double nectar = Main.nectar;
        Do("buy 0");
        Assert.True(Tutorial.IsOnStep(TutorialStep.ClickOnUpgradeButton));
        Run(0.02f);
        Do("x10 0");
        // The tutorial's x10 leaves nectar at its amount before the upgrade-button step and ends
        // at level 11.
        Assert.Equal((nectar, 11), (Main.nectar, Slot(1).butterfly.data.level));
        Assert.Null(Tutorial.Instance);
        Scene.Build();
        Assert.Null(Tutorial.Instance);
    }
}
