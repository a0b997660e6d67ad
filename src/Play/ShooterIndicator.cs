/*
 * Holds whether the longer aiming line is on, which Program prints.
 */
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class ShooterIndicator : MonoBehaviour
{
    public bool m_longerIndicator;
}
}
