/*
 * Bubble with a colour letter. When hung, it leaves the level list, moves under the hang root, and
 * 0.5 s later adds 100 points and destroys itself.
 */
using System.Collections;
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class BubbleEntity : MonoBehaviour
{
    public char m_color;
    public bool m_isDropping;

    public void OnBubbleHang()
    {
        m_isDropping = true;
        GamePlayScene playScene = GamePlayScene.Instance;
        // Removing it first means scroll and ammo-colour code stop counting this bubble at once,
        // not after the drop.
        playScene.m_gameLevel.m_bubbleLists.Remove(this);
        transform.SetParent(playScene.m_gameEnv.m_hangRootTr, true);
        StartCoroutine(DropCoroutine());
    }

    IEnumerator DropCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        this.FindObjectOfTypeInCache<BubbleScoreManager>().m_score += 100;
        Destroy(gameObject);
    }
}
}
