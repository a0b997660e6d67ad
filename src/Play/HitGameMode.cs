/*
 * Game mode for hit levels. SpawnDragon puts a Dragon under the object root, so it moves with the
 * level scroll.
 */
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class HitGameMode : GameMode
{
    public DragonController m_dragonController = new DragonController();
}

public class DragonController
{
    public GameObject m_dragon;

    public void SpawnDragon()
    {
        m_dragon = new GameObject("Dragon");
        m_dragon.transform.SetParent(GamePlayScene.Instance.m_gameEnv.m_objectRootTr, false);
    }
}
}
