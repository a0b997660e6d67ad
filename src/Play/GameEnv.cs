/*
 * Creates four child roots on Awake, for objects, effects, hanging bubbles and particles, and
 * turns collision off when the game exit event is raised.
 */
using UnityEngine;
using SolneDex.Bubble.Play.Event;

namespace SolneDex.Bubble.Play
{
public class GameEnv : MonoBehaviour
{
    public Transform m_objectRootTr, m_effectRootTr, m_hangRootTr, m_particleRootTr;
    public bool EnableCollision;

    void Awake()
    {
        m_objectRootTr = AddRoot("ObjectRoot");
        m_effectRootTr = AddRoot("EffectRoot");
        m_hangRootTr = AddRoot("HangRoot");
        m_particleRootTr = AddRoot("ParticleRoot");
        GamePlayScene.Instance.Subscribe<OnGameExitEvent>(e => EnableCollision = false);
    }

    Transform AddRoot(string name)
    {
        Transform tr = new GameObject(name).transform;
        // false keeps the new root at the parent's local origin rather than holding its world
        // position.
        tr.SetParent(transform, false);
        return tr;
    }
}
}
