/*
 * Small play types: bubble and reason enums, the shot context, a factory that makes a bare object
 * named after the prefab with the component added, a gadget placed under the object root, and the
 * ammo colour picker.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolneDex.Bubble.Play
{
public class BubbleType
{
    public enum Type { RegularBubble }
}

public enum ReplenishmentReason { Replenishment, Award }

public class GridSpaceDef { }

public class BubbleHitResult { }

public class GameContext
{
    public List<BubbleEntity> m_shootingBubbleList = new List<BubbleEntity>();
    public int m_userReplenishmentCount;
}

public enum PrefabName { AlphaPlane, VisualEffect_Award10, VisualEffect_Lightning }

public class GameFactory : Singleton<GameFactory>
{
    public T CreateEntity<T>(PrefabName prefab) where T : Component => new GameObject(prefab.ToString()).AddComponent<T>();
}

public static class GameEvent
{
    public static void SpawnGadget(Vector3 position)
    {
        Transform gadget = new GameObject("Gadget").transform;
        gadget.SetParent(GamePlayScene.Instance.m_gameEnv.m_objectRootTr, false);
        gadget.localPosition = position;
    }
}

// picks the colours of new ammo, weighted by the colours left in the level
public class BubbleShooterManager : Singleton<BubbleShooterManager>
{
    const string AllColors = "RGBYP";
    string m_colors = AllColors;
    System.Random m_random = new System.Random();

    public void ResetAmmoProbabilityFromUsedColor()
    {
        m_colors = "";
        // Each bubble adds its colour letter once, so colours are weighted by count: 3 R and 1 G
        // give R a 3 in 4 chance.
        foreach (BubbleEntity bubble in GamePlayScene.Instance.m_gameLevel.m_bubbleLists) m_colors += bubble.m_color;
        // With no bubbles left, all five colours are equally likely.
        if (m_colors.Length == 0) m_colors = AllColors;
    }

    /// <summary>
    /// Uses the string from the last reset, so later changes to the level list have no effect until
    /// the next reset.
    /// </summary>
    public char NextColor() => m_colors[m_random.Next(m_colors.Length)];
}
}
