/*
 * Drives a fresh game through the Play helpers, using Run to advance simulated frames and Do to
 * send text commands, and checks the falling package, its popup and the nectar it pays out. Each
 * test begins with NewGame, so every test starts from a new save file and a newly built scene.
 */
using UnityEngine;
using Xunit;
using static Play;

public class PackageTests
{
    static MysteriousPackagePopup Popup => MysteriousPackagePopup.Instance;

    [Fact]
    public void APackageFallsAndATapDropsItsParachuteAndOpensThePopup()
    {
        NewGame();
        // Before any time has passed there is no package, so the command reports "no package".
        Assert.Equal("no package\n", Do("tap package"));
        // 30.5 seconds is 1525 frames of 0.02 s.
        Run(30.5f);
        MysteriousPackage package = GamePlay.Instance.package;
        float y = package.transform.position.y;
        Run(1);
        // While the parachute holds, one second of falling must drop the package between 1.5 and
        // 2.5 units.
        Assert.InRange(y - package.transform.position.y, 1.5f, 2.5f);
        Do("tap package");
        Assert.False(package.parachute.enabled || package.boxJoint.enabled);
        Assert.True(Popup.popup.activeSelf);
        y = package.transform.position.y;
        Run(1);
        // With the parachute and the joint both off, the same second must drop it more than 4
        // units.
        Assert.True(y - package.transform.position.y > 4);
        Run(14);
        Assert.True(GamePlay.Instance.package == null);
    }

    [Fact]
    public void CollectWaitsForTheCountUpThenPaysFifteenPercent()
    {
        NewGame();
        Run(30.5f);
        Do("tap package;collect");
        // Collecting before the count-up ends pays nothing and leaves the popup open.
        Assert.Equal((50d, true), (Main.nectar, Popup.popup.activeSelf));
        Run(2.5f);
        // At 2.5 s the label shows neither the start value nor the final value, so the count is
        // still running.
        Assert.DoesNotContain(Popup.label.text, new[] { "<sprite=0> 0", "<sprite=0> 15" });
        Run(1);
        Assert.Equal("<sprite=0> 15", Popup.label.text);
        Do("collect");
        // 15 is added to both nectar and level value, so 50 + 15 = 65.
        Assert.Equal((65d, 15d, false), (Main.nectar, Main.levelValue, Popup.popup.activeSelf));
    }

    [Fact]
    public void CollectX2PaysThreeTimesOnlyAfterARewardedAd()
    {
        NewGame();
        Run(30.5f);
        Do("tap package");
        Run(3.5f);
        Do("collect3");
        Assert.Equal((50d, true), (Main.nectar, Popup.popup.activeSelf));
        Ads.MakeRewardedReadyForTest();
        Do("collect3");
        Assert.False(Popup.popup.activeSelf);
        // After 0.7 s (35 frames) nothing is paid yet; 10 more frames pay 3 × 15 = 45, so 50 + 45
        // = 95.
        Run(0.7f);
        Assert.Equal(50d, Main.nectar);
        Run(0.2f);
        Assert.Equal((95d, 45d), (Main.nectar, Main.levelValue));
    }
}
