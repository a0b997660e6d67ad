/*
 * Scrolls the bubble root up at game start until the lowest bubble reaches the bottom line, moving
 * it linearly over the given seconds.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class LevelScroll : MonoBehaviour
{
    const float BottomLine = -2;
    public bool m_isScrolling;

    public float GetCurBottomDelta()
    {
        float bottom = BottomLine;
        // Starting at the line keeps the delta at zero, never negative, when every bubble is above
        // it; a lowest bubble at y -5 gives 3.
        foreach (BubbleEntity bubble in GamePlayScene.Instance.m_gameLevel.m_bubbleLists) bottom = Math.Min(bottom, bubble.transform.position.y);
        return BottomLine - bottom;
    }

    public void ScrollLevelOnGameStart(float seconds) { StartCoroutine(ScrollCoroutine(seconds)); }

    IEnumerator ScrollCoroutine(float seconds)
    {
        m_isScrolling = true;
        Transform root = GamePlayScene.Instance.m_gameEnv.m_objectRootTr;
        Vector3 start = root.localPosition;
        // The distance is fixed once at the start, so bubbles removed during the scroll don't
        // change it.
        Vector3 distance = new Vector3(0, GetCurBottomDelta(), 0);
        float startTime = Time.time;
        while (Time.time - startTime < seconds)
        {
            root.localPosition = start + distance * ((Time.time - startTime) / seconds);
            yield return null;
        }
        // Setting the end exactly removes the leftover fraction of the last frame. With 0 seconds
        // the loop is skipped and the root jumps straight to the end.
        root.localPosition = start + distance;
        m_isScrolling = false;
    }
}
}
