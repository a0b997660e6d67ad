/*
 * Pre-game popup holding settings for one level. Init must run before CollectPreGameBooster, which
 * writes into those settings, and the Play click records the choice and hides the popup.
 */
using SolneDex.UI;
using SolneDex.Bubble.Data;

namespace SolneDex.Bubble.GameUI
{
public class UIStartGamePopup : UIPopup
{
    public bool m_isPlayButtonClick;
    public GamePlaySettings m_gamePlaySettings;

    public void Init(int level) { m_gamePlaySettings = new GamePlaySettings { m_levelName = level }; }

    public void OnButtonPlayClick()
    {
        m_isPlayButtonClick = true;
        Hide();
    }

    public void CollectPreGameBooster()
    {
        foreach (SaleItemInfo.Item item in ResourceManager.Instance.m_saleItemInfo.m_items)
        {
            // Each PreGame item costs one from the inventory and is skipped when none is held, so
            // each type is added at most once per call.
            if (item.m_saleAt == SaleItemInfo.SaleAt.PreGame && Player.Instance.m_inventory.ConsumeItem(item.m_name, 1))
                m_gamePlaySettings.m_preGameBooster.Add(item);
        }
    }
}
}
