using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // A new game on its own PlayerPrefs file, built as the example builds it; the tutorial is done unless asked for.
    public static void NewGame(bool tutorial = false)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        if (!tutorial) PlayerPrefs.SetInt("tutorialDone", 1);
        Scene.Build();
    }

    public static string Do(string commands) => string.Concat(commands.Split(';').Select(Commands.Handle));

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 50); i++) Engine.Frame(0.02f);
    }

    public static ButterflyButton Row(int index) => (ButterflyButton)List.Instance.butterflies.checkButtons[index];
    public static BreedhouseSlot Slot(int index) => Breedhouse.Instance.slots[index];

    // Hatches the species' egg from the list and places it in the slot.
    public static ButterflyData Place(int species, int slot)
    {
        Do("list;buy " + species + ";tap slot " + slot);
        return Slot(slot).butterfly.data;
    }

    public static void Buy(int row, int times)
    {
        for (int i = 0; i < times; i++) Do("list;buy " + row);
        Run(0.02f);
    }
}
