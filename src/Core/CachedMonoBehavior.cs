/*
 * Finds the T in the scene on first use and caches it; a null cache triggers a new search.
 */
using UnityEngine;

namespace SolneDex
{
public class CachedMonoBehavior<T> : MonoBehaviour where T : MonoBehaviour
{
    static T s_instance;

    public static T Instance => s_instance == null ? s_instance = FindObjectOfType<T>() : s_instance;
}
}
