// Stand-in for the Unity engine: objects, components, transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == treats a destroyed object as null, as Unity does
public class Object
{
    public string name;
    internal bool m_destroyed;

    /// <summary>
    /// Takes effect at once, unlike Unity, which defers destruction to the end of the frame.
    /// </summary>
    public static void Destroy(Object o)
    {
        if (o is GameObject go)
        {
            foreach (Transform child in go.transform.m_children.ToArray()) Destroy(child.gameObject);
            go.transform.SetParent(null, false);
            go.m_components.ForEach(c => c.m_destroyed = true);
            GameObject.s_all.Remove(go);
        }
        else if (o is Component c) c.gameObject.m_components.Remove(c);
        o.m_destroyed = true;
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    /// <summary>
    /// Checks only the owner's activeSelf, so children of inactive parents are still found, unlike
    /// Unity.
    /// </summary>
    public static T[] FindObjectsOfType<T>() where T : Object =>
        GameObject.s_all.Where(go => go.activeSelf).SelectMany(go => go.m_components).OfType<T>().ToArray();

    static bool IsNull(Object o) => (object)o == null || o.m_destroyed;
    public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : (object)a == b;
    public static bool operator !=(Object a, Object b) => !(a == b);
}

public class GameObject : Object
{
    internal static List<GameObject> s_all = new List<GameObject>();
    internal List<Component> m_components = new List<Component>();
    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        s_all.Add(this);
        transform = AddComponent<Transform>();
    }

    /// <summary>
    /// Only sets the flag; Unity also calls OnEnable or OnDisable.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        Component c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        m_components.Add(c);
        Engine.SendMessage(c, "Awake");
        return c;
    }

    public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component { }
public class Camera : Behaviour { }

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(System.Collections.IEnumerator routine) => Engine.StartCoroutine(this, routine);
}

public class Transform : Component
{
    internal List<Transform> m_children = new List<Transform>();
    public Transform parent { get; private set; }
    public Vector3 localPosition;
    public int childCount => m_children.Count;

    public Vector3 position
    {
        // Adds positions only, ignoring parent rotation and scale, which Unity applies.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public void SetParent(Transform newParent, bool worldPositionStays)
    {
        Vector3 world = position;
        parent?.m_children.Remove(this);
        parent = newParent;
        newParent?.m_children.Add(this);
        if (worldPositionStays) position = world;
    }
}
}
