/*
 * Keeps item counts in PlayerPrefs under "Item" plus the type, with zero as the default.
 * ConsumeItem changes nothing and returns false when fewer than count are held.
 */
using UnityEngine;
using SolneDex.Bubble.Data;

namespace SolneDex.Bubble.Achievement
{
public class Inventory
{
    public int GetCount(GameItem.Type type) => PlayerPrefs.GetInt("Item" + type, 0);
    public void AddItem(GameItem.Type type, int count) { PlayerPrefs.SetInt("Item" + type, GetCount(type) + count); }

    public bool ConsumeItem(GameItem.Type type, int count)
    {
        if (GetCount(type) < count) return false;
        AddItem(type, -count);
        return true;
    }
}
}
