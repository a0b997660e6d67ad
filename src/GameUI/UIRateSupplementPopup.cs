/*
 * Follow-up rate popup whose rate button runs the assigned callback, if any.
 */
using System;
using SolneDex.UI;

namespace SolneDex.Bubble.GameUI
{
public class UIRateSupplementPopup : UIPopup
{
    public Action m_onButtonRateClickEvent;
    public void OnButtonRateClick() { m_onButtonRateClickEvent?.Invoke(); }
}
}
