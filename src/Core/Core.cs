/*
 * Shared helpers: a lazily created plain singleton, a per-type cache of found scene objects, a
 * pool of reusable lists, and a local z setter. All caches are static, so they outlive scene
 * changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SolneDex
{
public class Singleton<T> where T : new()
{
    static T s_instance;
    public static T Instance => s_instance ??= new T();
}

public static class ObjectExtension
{
    static Dictionary<Type, Object> s_cache = new Dictionary<Type, Object>();

    public static T FindObjectOfTypeInCache<T>(this Object self) where T : Object
    {
        s_cache.TryGetValue(typeof(T), out Object found);
        // A missing entry, or one that compares equal to null, triggers a fresh search, and the
        // result is stored even if it is null.
        if (found == null) s_cache[typeof(T)] = found = Object.FindObjectOfType<T>();
        return (T)found;
    }
}

public static class ListPool<T>
{
    static Stack<List<T>> s_pool = new Stack<List<T>>();
    public static List<T> Get() => s_pool.Count > 0 ? s_pool.Pop() : new List<T>();
    /// <summary>
    /// Release clears the list before pooling it, so lists from Get start empty; a released list
    /// must not be kept in use.
    /// </summary>
    public static void Release(List<T> list) { list.Clear(); s_pool.Push(list); }
}

public static class GameUtil
{
    public static void SetLocalZ(Transform tr, float z)
    {
        Vector3 p = tr.localPosition;
        tr.localPosition = new Vector3(p.x, p.y, z);
    }
}
}
