/*
 * Rate popup whose free button runs the assigned callback, if any.
 */
using System;
using SolneDex.UI;

namespace SolneDex.Bubble.GameUI
{
public class UIRatePopup : UIPopup
{
    public Action m_onButtonFreeClickEvent;
    public void OnButtonFreeClick() { m_onButtonFreeClickEvent?.Invoke(); }
}
}
