/*
 * Lightning effect that shows nothing and destroys its object 0.3 s after being triggered.
 */
using System.Collections;
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class LightningVisualEffect : MonoBehaviour
{
    public Vector3 m_originatorPosition;

    public void TriggerEffect() { StartCoroutine(EffectCoroutine()); }

    IEnumerator EffectCoroutine()
    {
        yield return new WaitForSeconds(0.3f);
        Destroy(gameObject);
    }
}
}
