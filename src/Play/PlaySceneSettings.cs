/*
 * Per-play settings placed on the scene object by SceneManager. Booster checks count list entries
 * of a type, and removing a type drops all of its entries.
 */
using System.Collections.Generic;
using SolneDex.Bubble.Data;

namespace SolneDex.Bubble.Play
{
public class PlaySceneSettings : CachedMonoBehavior<PlaySceneSettings>
{
    public int m_levelName;
    public List<SaleItemInfo.Item> m_preGameBoosterList = new List<SaleItemInfo.Item>();
    public bool m_isFromLevelScene;

    public bool HasPreGameBooster(GameItem.Type type) => GetTypeCount(type) > 0;
    public int GetTypeCount(GameItem.Type type) => m_preGameBoosterList.FindAll(i => i.m_name == type).Count;
    public void RemovePreGameBooster(GameItem.Type type) { m_preGameBoosterList.RemoveAll(i => i.m_name == type); }
}
}
