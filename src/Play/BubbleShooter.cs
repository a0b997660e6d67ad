/*
 * Holds the queue of ammo colours. On Awake it fills to the level's ammo count with colours drawn
 * from the bubbles still in the level, and effects add more through OnDropBubble.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class BubbleShooter : MonoBehaviour
{
    public Queue<char> m_bubbleQueue = new Queue<char>();
    public bool m_isShown;

    void Awake() { Refill(); }

    /// <summary>
    /// Clearing first and recomputing the colour weights makes a restart begin with the level's
    /// full ammo, not what was left.
    /// </summary>
    public void Refill()
    {
        m_bubbleQueue.Clear();
        BubbleShooterManager.Instance.ResetAmmoProbabilityFromUsedColor();
        OnDropBubble(ReplenishmentReason.Replenishment, BubbleType.Type.RegularBubble, GamePlayScene.Instance.m_gameLevel.m_ammo);
    }

    public Vector3 GetFirstSlotPosition() => transform.position;
    public int GetBubbleQueueCount() => m_bubbleQueue.Count;
    public void ShowShooter() { m_isShown = true; }

    public void OnDropBubble(ReplenishmentReason reason, BubbleType.Type type, int count)
    {
        // Each colour is drawn as it is enqueued, so it uses the weights set at the last reset.
        for (int i = 0; i < count; ++i) m_bubbleQueue.Enqueue(BubbleShooterManager.Instance.NextColor());
        Debug.LogFormat("shooter: {0} {1} bubbles by {2}", count, type, reason);
    }
}
}
