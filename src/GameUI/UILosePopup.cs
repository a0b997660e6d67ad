/*
 * Lose popup that only logs its level and coins and runs the assigned retry callback on click.
 */
using System;
using UnityEngine;
using SolneDex.UI;

namespace SolneDex.Bubble.GameUI
{
public class UILosePopup : UIPopup
{
    public Action m_onButtonRetryClickEvent;

    public void UpdateWith(bool isSimpleDialog, int level, int coins) { Debug.LogFormat("lose: level {0}, coins {1}", level, coins); }
    public void OnButtonRetryClick() { m_onButtonRetryClickEvent?.Invoke(); }
}
}
