/*
 * Saved state of one butterfly: its kind, slot, level and derived income, plus runtime links to
 * scene objects that are not serialized.
 */
using System;

[Serializable]
public class ButterflyData
{
    public int index;
    public int slot;
    public int level;
    public int butterflyNumber;
    [NonSerialized]
    public Butterfly butterfly;
    [NonSerialized]
    public BreedhouseSlot breedhouseSlot;
    public double value;

    public void IncreaseLevel()
    {
        level++;
        value = GetValue(index, level);

        // The links stay null after loading until LoadButterfly or PlaceEgg sets them.
        if (butterfly != null)
        {
            butterfly.LevelIncreased();
        }
        if (breedhouseSlot != null)
        {
            breedhouseSlot.LevelIncreased();
        }

        Main.SaveButterflyDatas();
    }

    public static double GetValue(int checkIndex, int checkLevel)
    {
        // For example, index 1 at level 2 gives round(2^1.05 × 2^1.05) = round(4.29) = 4.
        return Math.Round(Math.Pow((checkIndex + 1), 1.05f) * Math.Pow((checkLevel), 1.05f));
    }

    public static double GetPrice(int checkIndex, int checkLevel)
    {
        return Math.Round(Math.Pow((checkIndex + 1), 3.75) * Math.Pow((checkLevel + 15), (1.25f + (checkLevel * 0.01f))));
    }
}
