/*
 * Holds the game camera and a progress bar whose star count is score / 1000, capped at 3; 2500
 * gives 2.
 */
using System;
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class GamePlayUIManager : MonoBehaviour
{
    public Camera m_gameCamera;
    public UIProgressBar m_uiProgressBar = new UIProgressBar();
}

public class UIProgressBar
{
    public int GetNumStarReached() => Math.Min(3, UnityEngine.Object.FindObjectOfType<BubbleScoreManager>().m_score / 1000);
}
}
