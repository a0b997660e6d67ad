/*
 * Collector that also logs a score indicator count.
 */
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class BucketCollectorManager : BaseBubbleCollectorManager
{
    public void ShowScoreIndicator(int count) { Debug.Log("bucket score indicator " + count); }
}
}
