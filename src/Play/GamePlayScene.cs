/*
 * Builds the play scene in code: Awake adds one child GameObject per component, in a fixed order,
 * and keeps references to those other classes read through Instance. It also holds an event bus
 * that keeps handlers per event type and calls them in the order they subscribed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SolneDex.Bubble.Play
{
// The play scene: scenes are not written, so its Awake builds the objects the scene holds.
public class GamePlayScene : CachedMonoBehavior<GamePlayScene>
{
    public GameEnv m_gameEnv;
    public GameLevel m_gameLevel;
    public BubbleShooter bubbleShooter;
    public LevelScroll m_levelScroll;
    public EnvCollider envCollider;
    public BubbleFountain bubbleFountain;
    public GamePlayUIManager m_guiManager;
    public GameMode m_gameMode;
    public GameFactory m_prefabFactory;

    Dictionary<Type, Delegate> m_handlers = new Dictionary<Type, Delegate>();

    void Awake()
    {
        m_prefabFactory = GameFactory.Instance;
        m_gameEnv = AddChild<GameEnv>();
        m_gameLevel = AddChild<GameLevel>();
        bubbleShooter = AddChild<BubbleShooter>();
        m_levelScroll = AddChild<LevelScroll>();
        envCollider = AddChild<EnvCollider>();
        bubbleFountain = AddChild<BubbleFountain>();
        AddChild<BucketCollectorManager>();
        AddChild<BoosterBarManager>();
        AddChild<ShooterIndicator>();
        AddChild<BubbleScoreManager>();
        m_guiManager = AddChild<GamePlayUIManager>();
        m_guiManager.m_gameCamera = m_guiManager.gameObject.AddComponent<Camera>();
        AddChild<GameState>();
        AddChild<MainCharacter>();
        // Unity runs a component's Awake inside AddComponent, so m_isHitLevel here holds what
        // GameLevel set by the end of its initializers and Awake; anything set in its Start comes
        // too late.
        m_gameMode = m_gameLevel.m_isHitLevel ? AddChild<HitGameMode>() : AddChild<GameMode>();
    }

    T AddChild<T>() where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        // Passing false keeps the new object's zero local position, so each child sits at this
        // object's origin.
        go.transform.SetParent(transform, false);
        return go.AddComponent<T>();
    }

    public void Subscribe<T>(Action<T> handler)
    {
        m_handlers.TryGetValue(typeof(T), out Delegate handlers);
        // Combine with a null first argument returns the handler alone; a handler subscribed twice
        // runs twice.
        m_handlers[typeof(T)] = Delegate.Combine(handlers, handler);
    }

    public void Publish<T>(T e, bool immediately)
    {
        if (m_handlers.TryGetValue(typeof(T), out Delegate handlers)) ((Action<T>)handlers)(e);
    }
}
}
