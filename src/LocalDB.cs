/*
 * Holds progress and settings in static fields that the rest of the game reads and changes
 * directly. Init loads them from PlayerPrefs with defaults, and save writes every field back and
 * flushes. Rank entries are stored as numbered keys plus a count, and bought bikes as one
 * comma-separated list of indices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 本地存档: progress and settings, kept in PlayerPrefs. Init reads them, save writes them.
/// </summary>
public static class LocalDB
{
    public static int selectCar;
    public static int gold;
    public static float musicVolume;
    public static float soundVolume;
    public static float gravitySensor;
    public static float runTime;
    // Best first; GameUI.HighScore reads entry 0.
    public static List<RankObj> rankList = new List<RankObj>();
    /// <summary>
    /// Indices into Global.Instance.motos; purchase only adds here, so a purchase is stored only
    /// after save runs.
    /// </summary>
    private static List<int> purchasedMotos = new List<int>();

    public static void Init()
    {
        selectCar = PlayerPrefs.GetInt("selectCar", 0);
        gold = PlayerPrefs.GetInt("gold", 0);
        musicVolume = PlayerPrefs.GetFloat("musicVolume", 1);
        soundVolume = PlayerPrefs.GetFloat("soundVolume", 1);
        gravitySensor = PlayerPrefs.GetFloat("gravitySensor", 0.5f);
        runTime = PlayerPrefs.GetFloat("runTime", 0);

        rankList = new List<RankObj>();
        int rankSize = PlayerPrefs.GetInt("rankSize", 0);
        // Reads exactly rankSize numbered entries; keys left over from a longer earlier list are
        // ignored.
        for (int i = 0; i < rankSize; i++)
        {
            rankList.Add(new RankObj(PlayerPrefs.GetString("rankName" + i), PlayerPrefs.GetInt("rankScore" + i)));
        }

        purchasedMotos = new List<int>();
        foreach (string moto in PlayerPrefs.GetString("purchased").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            // int.Parse throws on any entry that is not a whole number.
            purchasedMotos.Add(int.Parse(moto));
        }
    }

    public static void save()
    {
        PlayerPrefs.SetInt("selectCar", selectCar);
        PlayerPrefs.SetInt("gold", gold);
        PlayerPrefs.SetFloat("musicVolume", musicVolume);
        PlayerPrefs.SetFloat("soundVolume", soundVolume);
        PlayerPrefs.SetFloat("gravitySensor", gravitySensor);
        PlayerPrefs.SetFloat("runTime", runTime);

        PlayerPrefs.SetInt("rankSize", rankList.Count);
        for (int i = 0; i < rankList.Count; i++)
        {
            PlayerPrefs.SetString("rankName" + i, rankList[i].name);
            PlayerPrefs.SetInt("rankScore" + i, rankList[i].score);
        }

        PlayerPrefs.SetString("purchased", string.Join(",", purchasedMotos));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Puts the entry in its place, best first, keeps at most maxRankSize entries and saves.
    /// </summary>
    public static void addScore(string name, int score)
    {
        // Finds the first entry with a lower score, so a tie goes after the equal scores already
        // there. Example: ranks 500 and 300 plus a new 400 give idx 1 and the list 500, 400, 300;
        // with maxRankSize 2, RemoveRange(2, 1) then drops 300.
        int idx = rankList.FindIndex(rank => rank.score < score);
        rankList.Insert(idx < 0 ? rankList.Count : idx, new RankObj(name, score));
        if (rankList.Count > Global.Instance.maxRankSize)
        {
            rankList.RemoveRange(Global.Instance.maxRankSize, rankList.Count - Global.Instance.maxRankSize);
        }
        save();
    }

    /// <summary>
    /// A bike whose price is 0 counts as bought.
    /// </summary>
    public static bool isPurchased(int moto)
    {
        // moto must be a valid index into Global.Instance.motos, or the lookup throws.
        return Global.Instance.motos[moto].price == 0 || purchasedMotos.Contains(moto);
    }

    public static void purchase(int moto)
    {
        if (!purchasedMotos.Contains(moto))
        {
            purchasedMotos.Add(moto);
        }
    }
}
