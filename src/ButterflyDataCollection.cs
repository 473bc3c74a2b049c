/*
 * Holds all butterfly data in a flat list and in a lookup grouped by index. Sort rebuilds the
 * groups from the list and must run before Add, which appends to both and saves.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ButterflyDataCollection
{
    public List<ButterflyData> list;
    public Dictionary<int, List<ButterflyData>> sorted;

    public void Sort()
    {
        sorted = new Dictionary<int, List<ButterflyData>>();

        foreach (ButterflyData butterflyData in list)
        {
            if (!sorted.ContainsKey(butterflyData.index))
            {
                sorted.Add(butterflyData.index, new List<ButterflyData>());
            }
            sorted[butterflyData.index].Add(butterflyData);
        }
    }

    public void Add (ButterflyData data)
    {
        list.Add(data);
        if (!sorted.ContainsKey(data.index))
        {
            sorted.Add(data.index, new List<ButterflyData>());
        }
        sorted [data.index].Add(data);
        Main.SaveButterflyDatas();
    }
}
