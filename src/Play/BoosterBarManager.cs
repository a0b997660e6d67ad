using UnityEngine;

namespace SolneDex.Bubble.Play
{
// a flag, not SetActive: FindObjectOfType skips inactive objects
public class BoosterBarManager : MonoBehaviour
{
    public bool m_isShown;

    public void InitALlBoosterBar() { m_isShown = false; }
    public void ShowAllBoosterBar() { m_isShown = true; }
}
}
