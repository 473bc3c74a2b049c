/*
 * Checks the nursery through the shared Play helpers: the price and value tables, hatching and
 * placing with its save, income, growth from caterpillar to chrysalis to flock butterfly,
 * rebuilding from the save, and dragging the view. Nectar counts start from NewGame's 50.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class NurseryTests
{
    [Fact]
    public void PriceAndValueFollowTheirRules()
    {
        Assert.Equal(0, ButterflyData.GetValue(0, 0));
        Assert.Equal(4, ButterflyData.GetValue(1, 2));
        Assert.Equal(30, ButterflyData.GetPrice(0, 0));
        Assert.Equal(33, ButterflyData.GetPrice(0, 1));
        Assert.Equal(443, ButterflyData.GetPrice(1, 1));
    }

    [Fact]
    public void HatchThenPlaceMakesASavedCaterpillar()
    {
        NewGame();
        Assert.Equal(50, Main.nectar);
        Do("list;buy 0");
        // Hatching costs GetPrice(0, 1) = 33, leaving 17.
        Assert.Equal(17, Main.nectar);
        Run(0.5f);
        Assert.All(Breedhouse.Instance.slots, slot => Assert.Equal(1, slot.placeholder.color.a));

        Do("tap slot 2");
        BreedhouseSlot slot = Slot(2);
        Assert.Equal(1, slot.butterfly.data.level);
        Assert.True(slot.caterpillar.gameObject.activeSelf);
        Assert.Contains(slot.caterpillar.initialSkinName, new[] { "green", "orange", "yellow" });
        ButterflyData saved = JsonUtility.FromJson<ButterflyDataCollection>(PlayerPrefs.GetString("butterflies")).list.Single();
        // The save under the butterflies key holds exactly this one butterfly, in slot 2 at level
        // 1.
        Assert.Equal((2, 1), (saved.slot, saved.level));

        Do("tap slot 2");
        // A second tap on the occupied slot earns 1 nectar and plays the caterpillar's tap
        // animation.
        Assert.Equal(18, Main.nectar);
        Assert.Equal("tap", slot.caterpillar.state.current.Animation);
    }

    [Fact]
    public void APlacedButterflyMakesItsValueEverySecond()
    {
        NewGame();
        Place(0, 0);
        Run(5);
        // The +1 popups and 4 to 5 nectar over five seconds show about 1 per second, with frame
        // edges accounting for the range.
        Assert.InRange(Main.nectar - 17, 4, 5);
        Assert.Contains(Engine.behaviours.OfType<Plus>(), plus => plus.label.text == "+1");
    }

    [Fact]
    public void GrowthShowsTheChrysalisThenSendsTheButterflyToTheFlock()
    {
        NewGame();
        ButterflyData data = Place(0, 3);
        Main.nectar = 1e6;
        Buy(0, 5);
        BreedhouseSlot slot = Slot(3);
        Assert.True(slot.chrysalis.gameObject.activeSelf);
        // Level 6 is the first chrysalis level, so the tint is read at 0; level 8 then reads (8 -
        // 6) / 5 = 0.4.
        Assert.Equal(slot.chrysalisTint.Evaluate(0), slot.chrysalis.skeleton.color);
        Buy(0, 2);
        Assert.Equal(slot.chrysalisTint.Evaluate(0.4f), slot.chrysalis.skeleton.color);
        Run(1.5f);
        Assert.False(slot.caterpillar.gameObject.activeSelf);

        Buy(0, 3);
        // Level 11 makes it a butterfly and frees its slot, shown by slot -1.
        Assert.Equal((11, -1), (data.level, data.slot));
        Run(2.5f);
        Assert.Null(slot.butterfly);
        Assert.False(slot.chrysalis.gameObject.activeSelf);
        Assert.Same(data.butterfly, FlockController.Instance.children.Single());
        Assert.True(data.butterfly.mesh.activeSelf && data.butterfly.child.enabled);
        Assert.Equal(Vector3.one, data.butterfly.transform.localScale);
    }

    [Fact]
    public void ARestartPutsEachButterflyBackAndAllMakeNectar()
    {
        NewGame();
        Main.level = 3;
        Main.nectar = 1e9;
        Place(0, 0);
        Buy(0, 2);
        Place(1, 4);
        Buy(1, 7);
        Place(2, 5);
        Buy(2, 11);

        Scene.Build();
        // The rebuild restores stage and level from the save: level 3 is a caterpillar, level 8 a
        // chrysalis, and level 12 a flock butterfly with no slot.
        Assert.Equal((3, true), (Slot(0).butterfly.data.level, Slot(0).caterpillar.gameObject.activeSelf));
        Assert.Equal((8, true), (Slot(4).butterfly.data.level, Slot(4).chrysalis.gameObject.activeSelf));
        Assert.Equal(Slot(4).chrysalisTint.Evaluate(0.4f), Slot(4).chrysalis.skeleton.color);
        Assert.Null(Slot(5).butterfly);
        Assert.Equal(12, FlockController.Instance.children.Single().data.level);
        double income = ButterflyData.GetValue(0, 3) + ButterflyData.GetValue(1, 8) + ButterflyData.GetValue(2, 12);
        Run(1.05f);
        // 1.05 seconds allows one or two payouts of the summed income on top of 50.
        Assert.InRange(Main.nectar - 50, income, 2 * income);
    }

    [Fact]
    public void DraggingMovesTheViewWithinTheBackground()
    {
        NewGame();
        Do("drag 600 400");
        Run(3);
        // The back layer moves half as far as the camera, 1.04 against 2.08.
        Assert.Equal(2.08f, Camera.main.transform.position.x, 0.01f);
        Assert.Equal(1.04f, Background.Instance.back.transform.position.x, 0.01f);
        Do("drag 0 100000");
        Run(5);
        // A far drag leaves the camera stopped at -17.19, the limit the background sets.
        Assert.Equal(-17.19f, Camera.main.transform.position.x, 0.01f);
    }
}
