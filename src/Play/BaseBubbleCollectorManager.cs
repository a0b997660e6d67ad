/*
 * Collector whose Show and Hide only set a shown flag, which starts true.
 */
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class BaseBubbleCollectorManager : MonoBehaviour
{
    public bool m_isShown = true;

    public void Hide(bool immediately) { m_isShown = false; }
    public void Show(bool immediately) { m_isShown = true; }
}
}
