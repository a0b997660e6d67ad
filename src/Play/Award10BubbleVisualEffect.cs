/*
 * Effect that waits 0.5 s after TriggerEffect, adds m_awardCount regular bubbles to the shooter
 * queue, raises OnCompleteEvent, then destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class Award10BubbleVisualEffect : MonoBehaviour
{
    public Vector3 m_spawnPosition, m_destinationPosition;
    public int m_awardCount;
    public event Action OnCompleteEvent;

    public void TriggerEffect() { StartCoroutine(EffectCoroutine()); }

    IEnumerator EffectCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        // A count of zero queues nothing, but the completion event still fires.
        GamePlayScene.Instance.bubbleShooter.OnDropBubble(ReplenishmentReason.Award, BubbleType.Type.RegularBubble, m_awardCount);
        OnCompleteEvent?.Invoke();
        Destroy(gameObject);
    }
}
}
