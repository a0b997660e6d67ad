/*
 * Dimming plane that only logs when shown and destroys its own object 0.2 s after hiding starts.
 */
using System.Collections;
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class AlphaPlane : MonoBehaviour
{
    public void Init(Camera camera) { }
    public void PlayShowAnim() { Debug.Log("dim plane shown"); }
    public void PlayHideAnim() { StartCoroutine(HideCoroutine()); }

    IEnumerator HideCoroutine()
    {
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }
}
}
