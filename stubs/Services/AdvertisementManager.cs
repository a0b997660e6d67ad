// Stand-in for the ad service: logs each call and shows no ad.
using System;
using UnityEngine;

namespace SolneDex.Advertisement
{
public class AdvertisementManager : Singleton<AdvertisementManager>
{
    public enum NgsType { SUCCESS, FAIL }

    bool m_resumeAdOffNextTime;

    public void SendSpecialLevelEvent(int level) { Debug.Log("ad: special level event " + level); }

    public void ShowGameAd(int place, NgsType type)
    {
        Debug.Log(m_resumeAdOffNextTime ? "ad: skipped" : "ad: game ad " + place + " " + type);
        m_resumeAdOffNextTime = false;
    }

    public bool NeedShowNativeAd(bool isOverTimes) => false;
    public void SetResumeAdOffNextTime() { m_resumeAdOffNextTime = true; Debug.Log("ad: next game ad off"); }
    public void ShowBanner() { Debug.Log("ad: banner"); }
    public void NativeAdHide() { Debug.Log("ad: native ad hidden"); }
    public void PlayVideo(Action onEnd) { Debug.Log("ad: video played"); onEnd(); }
}
}
