/*
 * Holds the current score, which other components read and write directly.
 */
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class BubbleScoreManager : MonoBehaviour
{
    public int m_score;
}
}
