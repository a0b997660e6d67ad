/*
 * Popup with free and coin buttons; each click runs its assigned callback, or nothing when none is
 * set.
 */
using System;
using SolneDex.UI;

namespace SolneDex.Bubble.GameUI
{
public class UIFreeVideoPopup : UIPopup
{
    public Action m_onButtonFreeClickEvent, m_onButtonCoinClickEvent;
    public void OnButtonFreeClick() { m_onButtonFreeClickEvent?.Invoke(); }
    public void OnButtonCoinClick() { m_onButtonCoinClickEvent?.Invoke(); }
}
}
