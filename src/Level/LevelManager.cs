/*
 * Stores each level's best score and stars, and the highest unlocked level, in PlayerPrefs.
 */
using System;
using UnityEngine;
using SolneDex.Bubble.Data;

namespace SolneDex.Bubble.Level
{
public class LevelManager : Singleton<LevelManager>
{
    public int m_lastUnlockLevelName => PlayerPrefs.GetInt("LastUnlockLevel", 1);

    public void UpdateLevelStatus(int level, GameResultType result, int score, int stars)
    {
        KeepBest("Level" + level + "Score", score);
        KeepBest("Level" + level + "Stars", stars);
        // Only a win on the newest unlocked level unlocks the next one: winning level 3 while 3 is
        // the last unlocked stores 4, and replaying level 2 changes nothing.
        if (result == GameResultType.Win && level == m_lastUnlockLevelName) PlayerPrefs.SetInt("LastUnlockLevel", level + 1);
    }

    /// <summary>
    /// Stores the larger of the new and the stored value, so a worse result never overwrites a
    /// better one.
    /// </summary>
    static void KeepBest(string key, int value) { PlayerPrefs.SetInt(key, Math.Max(value, PlayerPrefs.GetInt(key, 0))); }
}

public class LevelSceneSettings
{
    public bool m_isFromGamePlay;
    public GameResultType m_resultType;
    public int m_levelName;
    public bool m_isQuitFromMenu;
}
}
