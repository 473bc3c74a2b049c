/*
 * Statics hold the game state and Awake resets them: night mode from 20:00 to 05:59 local time,
 * level 1 needing 100, 50 nectar, five boosters of 1, and the butterflies read from the
 * PlayerPrefs key that SaveButterflyDatas writes, then sorted. With nothing saved, the list starts
 * empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's state, read everywhere through statics. The butterflies are loaded on Awake, before any
/// row or slot reads them.
/// </summary>
public class Main : MonoBehaviour
{
    public static bool isNightMode;
    public static int level;
    public static double levelValue;
    public static double levelValueMax;
    public static double nectar;
    public static Booster[] boosters;
    public static ButterflyDataCollection butterflies;

    private void Awake()
    {
        int hour = DateTime.Now.Hour;
        isNightMode = hour >= 20 || hour < 6;
        level = 1;
        levelValue = 0;
        levelValueMax = 100;
        nectar = 50;
        boosters = new Booster[] { new Booster(), new Booster(), new Booster(), new Booster(), new Booster() };

        string json = PlayerPrefs.GetString("butterflies");
        butterflies = json == "" ? new ButterflyDataCollection { list = new List<ButterflyData>() } : JsonUtility.FromJson<ButterflyDataCollection>(json);
        butterflies.Sort();
    }

    public static void SaveButterflyDatas()
    {
        PlayerPrefs.SetString("butterflies", JsonUtility.ToJson(butterflies));
    }
}

public class Booster
{
    public double value = 1;
}
