/*
 * On Awake it adds the start, win and lose logic components and a LogicManager, and Start runs the
 * start logic. It also hangs in-flight bubbles and restarts the game.
 */
using System.Collections.Generic;
using UnityEngine;
using SolneDex.Bubble.Play.Logic;

namespace SolneDex.Bubble.Play
{
public class GameMode : CachedMonoBehavior<GameMode>
{
    public LogicManager m_logicManager;
    public float m_startTime;

    void Awake()
    {
        gameObject.AddComponent<GameLogicStart>();
        gameObject.AddComponent<GameLogicWin>();
        gameObject.AddComponent<GameLogicLose>();
        m_logicManager = new LogicManager();
    }

    void Start()
    {
        m_startTime = Time.time;
        m_logicManager.StartLogic<GameLogicStart>();
    }

    public void FinishAllShootingBubble()
    {
        List<BubbleEntity> list = GamePlayScene.Instance.m_gameLevel.m_gameContext.m_shootingBubbleList;
        // Hanging removes each bubble from the level list but not from this one, so this list is
        // cleared after the loop.
        foreach (BubbleEntity bubble in list) bubble.OnBubbleHang();
        list.Clear();
    }

    public void RestartGame()
    {
        GamePlayScene playScene = GamePlayScene.Instance;
        playScene.m_gameLevel.Load();
        playScene.bubbleShooter.Refill();
        this.FindObjectOfTypeInCache<BubbleScoreManager>().m_score = 0;
        // Calling Start directly resets the start time and reruns the start logic. Load and Refill
        // come first so the new ammo colours match the reloaded bubbles.
        Start();
    }
}
}
