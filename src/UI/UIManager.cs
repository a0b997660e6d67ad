/*
 * Opens popups by type: ShowPopup picks a component class for the type, with plain UIPopup for
 * types without their own class, creates it on a new GameObject, shows it and keeps it as the
 * latest popup of that type. HidePopup only hides that latest one, leaving it recorded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SolneDex.Bubble.GameUI;

namespace SolneDex.UI
{
public enum UIPopupNameType { Other, TaskHint, Toturial1, Toturial2, Toturial3, Win, Lose, HaveFun, RateSupplement, FreeVideoSupplement, StartGame }

public class UIManager : Singleton<UIManager>
{
    Dictionary<UIPopupNameType, UIPopup> m_popups = new Dictionary<UIPopupNameType, UIPopup>();

    public UIPopup ShowPopup(UIPopupNameType type)
    {
        // Showing a type again destroys its earlier popup first; Unity's == makes an already
        // destroyed one compare to null, so it is skipped.
        if (m_popups.TryGetValue(type, out UIPopup earlier) && earlier != null) UnityEngine.Object.Destroy(earlier.gameObject);

        Type popupClass = type switch
        {
            UIPopupNameType.Win => typeof(UIWinPopup),
            UIPopupNameType.Lose => typeof(UILosePopup),
            UIPopupNameType.HaveFun => typeof(UIRatePopup),
            UIPopupNameType.RateSupplement => typeof(UIRateSupplementPopup),
            UIPopupNameType.FreeVideoSupplement => typeof(UIFreeVideoPopup),
            UIPopupNameType.StartGame => typeof(UIStartGamePopup),
            _ => typeof(UIPopup),
        };
        UIPopup popup = (UIPopup)new GameObject(type.ToString()).AddComponent(popupClass);
        popup.m_type = type;
        popup.Show();
        m_popups[type] = popup;
        return popup;
    }

    public void HidePopup(UIPopupNameType type)
    {
        if (m_popups.TryGetValue(type, out UIPopup popup) && popup != null) popup.Hide();
    }
}

public class LoadingUIManager : Singleton<LoadingUIManager>
{
    public void ShowLoading(float seconds, bool block) { Debug.Log("loading"); }
}
}
