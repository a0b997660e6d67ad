/*
 * Character whose fail animation only writes a log line.
 */
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class MainCharacter : MonoBehaviour
{
    public void PlayFailAnim() { Debug.Log("character: fail animation"); }
}
}
