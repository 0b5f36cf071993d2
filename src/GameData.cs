/*
 * Keeps the player's coins, booster counts, lives, highest opened level and stars per level as
 * PlayerPrefs integers, one key per value. Every save writes and flushes at once. A missing key
 * reads as 0, except the opened level, which reads as 1. The single static instance holds no state
 * of its own.
 */
using UnityEngine;

/// <summary>
/// 玩家数据，保存在PlayerPrefs里，键名即成员名
/// </summary>
public class GameData
{
    public static GameData instance = new GameData();

    int Get(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    void Save(string key, int num)
    {
        PlayerPrefs.SetInt(key, num);
        // Flushing after each write keeps the value even if the app stops right after.
        PlayerPrefs.Save();
    }

    public int GetPlayerCoin() { return Get("PlayerCoin"); }
    public void SavePlayerCoin(int num) { Save("PlayerCoin", num); }

    public int GetSingleBreaker() { return Get("SingleBreaker"); }
    public void SaveSingleBreaker(int num) { Save("SingleBreaker", num); }

    public int GetColumnBreaker() { return Get("ColumnBreaker"); }
    public void SaveColumnBreaker(int num) { Save("ColumnBreaker", num); }

    public int GetRowBreaker() { return Get("RowBreaker"); }
    public void SaveRowBreaker(int num) { Save("RowBreaker", num); }

    public int GetRainbowBreaker() { return Get("RainbowBreaker"); }
    public void SaveRainbowBreaker(int num) { Save("RainbowBreaker", num); }

    public int GetOvenBreaker() { return Get("OvenBreaker"); }
    public void SaveOvenBreaker(int num) { Save("OvenBreaker", num); }

    public int GetBeginFiveMoves() { return Get("BeginFiveMoves"); }
    public void SaveBeginFiveMoves(int num) { Save("BeginFiveMoves", num); }

    public int GetBeginRainbow() { return Get("BeginRainbow"); }
    public void SaveBeginRainbow(int num) { Save("BeginRainbow", num); }

    public int GetBeginBombBreaker() { return Get("BeginBombBreaker"); }
    public void SaveBeginBombBreaker(int num) { Save("BeginBombBreaker", num); }

    public int GetPlayerLife() { return Get("PlayerLife"); }
    public void SavePlayerLife(int num) { Save("PlayerLife", num); }

    //已开启的最高关卡，第一关默认开启
    public int GetOpendedLevel() { return Get("OpendedLevel", 1); }
    public void SaveOpendedLevel(int num) { Save("OpendedLevel", num); }

    /// <summary>
    /// Stars use one key per level, so level 12 reads "LevelStar12"; this class only reads them.
    /// </summary>
    public int GetLevelStar(int level) { return Get("LevelStar" + level); }
}
