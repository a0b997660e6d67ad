/*
 * Gathers player state behind one singleton: game history, inventory, the unlimited-life timer,
 * and flags and counters for tutorials, rating, video plays and health. Most values are read from
 * and written to PlayerPrefs on each call, so changes are stored at once.
 */
using System;
using UnityEngine;
using SolneDex.UI;
using SolneDex.Bubble.Achievement;
using SolneDex.Bubble.Play;

namespace SolneDex.Bubble.Data
{
public class Player : Singleton<Player>
{
    const int MaxHealth = 5;

    public CombatHistory m_combatHistory = new CombatHistory();
    public Inventory m_inventory = new Inventory();
    public PlayerUnlimitedLife m_playerUnlimitedLife = new PlayerUnlimitedLife();

    public bool ToturialTypeShowed(UIPopupNameType type) => PlayerPrefs.GetInt("Showed" + type, 0) == 1;
    public void MarkToturialTypeShowed(UIPopupNameType type) { PlayerPrefs.SetInt("Showed" + type, 1); }

    /// <summary>
    /// Reads the flag and sets it in one call, so only the first call ever returns true.
    /// </summary>
    public bool IsFirstShowTask()
    {
        bool isFirst = !ToturialTypeShowed(UIPopupNameType.TaskHint);
        MarkToturialTypeShowed(UIPopupNameType.TaskHint);
        return isFirst;
    }

    /// <summary>
    /// The rate popup is due on levels 3, 6, 9 and so on until a rated level is recorded; a stored
    /// 0 counts as unrated.
    /// </summary>
    public bool IsNeedShowRatePopupLevel(int level) => level % 3 == 0 && GetUserRatedLevel() == 0;
    public int GetPlayCount() => m_combatHistory.m_games.Count;
    public void RecordUserRatedLevel(int level) { PlayerPrefs.SetInt("UserRatedLevel", level); }
    public int GetUserRatedLevel() => PlayerPrefs.GetInt("UserRatedLevel", 0);
    /// <summary>
    /// Rating raises the free-video allowance from 2 to 4.
    /// </summary>
    public int GetPlayFreeVideoMaxCountByRate() => GetUserRatedLevel() != 0 ? 4 : 2;

    public int GetContinuePlayVideoCount() => PlayerPrefs.GetInt("PlayVideoCount", 0);
    public void SetPlayVideoCount(int count) { PlayerPrefs.SetInt("PlayVideoCount", count); }
    public void IncreasePlayVideoCount() { SetPlayVideoCount(GetContinuePlayVideoCount() + 1); }

    /// <summary>
    /// Health defaults to 5 when it was never stored. RestoreHealth caps the total at 5, while
    /// ConsumeHealth subtracts with no lower bound.
    /// </summary>
    public int GetHealthCount() => PlayerPrefs.GetInt("Health", MaxHealth);
    public void RestoreHealth(int count) { PlayerPrefs.SetInt("Health", Math.Min(MaxHealth, GetHealthCount() + count)); }
    public void ConsumeHealth(int count) { PlayerPrefs.SetInt("Health", GetHealthCount() - count); }

    /// <summary>
    /// After a Play load, this list is the same object as the settings' m_preGameBooster, so
    /// clearing it empties both.
    /// </summary>
    public void ConsumeUnusedGameItems() { PlaySceneSettings.Instance.m_preGameBoosterList.Clear(); }
}

public class PlayerUnlimitedLife
{
    /// <summary>
    /// Unlimited lives last while the stored end time in Unix seconds is later than now; an unset
    /// value of 0 means off.
    /// </summary>
    public bool IsUnlimitedHealthMode => PlayerPrefs.GetInt("UnlimitedLifeEndTime", 0) > DateTimeOffset.UtcNow.ToUnixTimeSeconds();
}
}
