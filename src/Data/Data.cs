/*
 * Game data: item types, a fixed sale catalogue of prices and sale places, the settings handed to
 * the Play scene, a PlayerPrefs-backed counter store, and the coin reward formulas.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolneDex.Bubble.Data
{
public class GameItem
{
    public enum Type { Coin, ReliveCoin, AimingLine, Award10, Award8, DoubleCoins }
}

public enum GameResultType { Win, Lost }

public class SaleItemInfo
{
    public enum SaleAt { PreGame, InGame }

    public class Item
    {
        public GameItem.Type m_name;
        public int m_coin;
        public SaleAt m_saleAt;

        public Item(GameItem.Type name, int coin, SaleAt saleAt) { m_name = name; m_coin = coin; m_saleAt = saleAt; }
    }

    public List<Item> m_items = new List<Item>
    {
        new Item(GameItem.Type.ReliveCoin, 100, SaleAt.InGame),
        new Item(GameItem.Type.AimingLine, 50, SaleAt.PreGame),
        new Item(GameItem.Type.Award10, 80, SaleAt.PreGame),
        new Item(GameItem.Type.Award8, 60, SaleAt.PreGame),
        new Item(GameItem.Type.DoubleCoins, 100, SaleAt.PreGame),
    };

    /// <summary>
    /// Returns the first item matching both the type and the sale place, or null. Coin is not
    /// listed, and ReliveCoin is the only InGame item.
    /// </summary>
    public Item GetItemByGameItemType(GameItem.Type type, SaleAt saleAt) => m_items.Find(i => i.m_name == type && i.m_saleAt == saleAt);
}

public class ResourceManager : Singleton<ResourceManager>
{
    public SaleItemInfo m_saleItemInfo = new SaleItemInfo();
}

public class GamePlaySettings
{
    public int m_levelName;
    /// <summary>
    /// SceneManager hands this same list object to PlaySceneSettings when the Play scene loads.
    /// </summary>
    public List<SaleItemInfo.Item> m_preGameBooster = new List<SaleItemInfo.Item>();
}

public class GameDataManager : Singleton<GameDataManager>
{
    public enum Keys { LastShowAdPlayCount }

    public int GetInt(Keys key) => PlayerPrefs.GetInt(key.ToString(), 0);
    public void SetInt(Keys key, int value) { PlayerPrefs.SetInt(key.ToString(), value); }
}

public static class DoubleCoinHelper
{
    /// <summary>
    /// Level 12, score 2500, 2 stars, doubled: (20 + 2 + 1) * 2 = 46. Integer division drops the
    /// remainders.
    /// </summary>
    public static int GetWinRewardCoins(int level, int score, int stars, bool isDouble) => (10 * stars + score / 1000 + level / 10) * (isDouble ? 2 : 1);
    /// <summary>
    /// A score of 2500 gives 2 coins, or 4 when doubled; any score under 1000 gives 0.
    /// </summary>
    public static int GetFailRewardCoins(int score, bool isDouble) => score / 1000 * (isDouble ? 2 : 1);
}
}
