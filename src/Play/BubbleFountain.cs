/*
 * Empties the shooter queue one bubble per frame, adding 200 points for each, and reports
 * IsRunning until the queue is empty. Three bubbles left give 600 points over 3 frames.
 */
using System.Collections;
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class BubbleFountain : MonoBehaviour
{
    public bool IsRunning { get; private set; }

    public void StartFountain()
    {
        IsRunning = true;
        StartCoroutine(FountainCoroutine());
    }

    IEnumerator FountainCoroutine()
    {
        BubbleShooter shooter = GamePlayScene.Instance.bubbleShooter;
        while (shooter.GetBubbleQueueCount() > 0)
        {
            shooter.m_bubbleQueue.Dequeue();
            this.FindObjectOfTypeInCache<BubbleScoreManager>().m_score += 200;
            yield return null;
        }
        IsRunning = false;
    }
}
}
