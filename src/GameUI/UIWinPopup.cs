/*
 * Win popup that logs its result and reports its animation done 0.5 s after UpdateWith. Next and
 * Close both hide the popup before running the closed callback.
 */
using System;
using System.Collections;
using UnityEngine;
using SolneDex.UI;

namespace SolneDex.Bubble.GameUI
{
public class UIWinPopup : UIPopup
{
    public Action m_onClosedWithResultEvent, m_onAllAnimCompleted;

    public void UpdateWith(bool isSimpleDialog, int level, int coins)
    {
        Debug.LogFormat("win: level {0}, coins {1}", level, coins);
        StartCoroutine(AnimCoroutine());
    }

    IEnumerator AnimCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        m_onAllAnimCompleted?.Invoke();
    }

    public void OnButtonNextClick() { OnButtonCloseClick(); }

    public override void OnButtonCloseClick()
    {
        Hide();
        m_onClosedWithResultEvent?.Invoke();
    }
}
}
