/*
 * Holds a public collision on/off flag.
 */
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class EnvCollider : MonoBehaviour
{
    public bool enableCollision;
}
}
