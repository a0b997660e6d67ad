// Stand-in for the Unity engine: values, time, log, resources, PlayerPrefs, frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
}

public class YieldInstruction { }

public class WaitForSeconds : YieldInstruction
{
    internal float m_until;
    public WaitForSeconds(float seconds) { m_until = Time.time + seconds; }
}

public class Coroutine : YieldInstruction
{
    internal MonoBehaviour m_owner;
    internal IEnumerator m_routine;
    internal bool m_done;

    internal void Resume()
    {
        object wait = m_routine.Current;
        if (m_owner == null || !m_owner.gameObject.activeSelf) m_done = true;
        else if (!(wait is WaitForSeconds w && Time.time < w.m_until || wait is Coroutine c && !c.m_done)) m_done = !m_routine.MoveNext();
    }
}

public static class Time
{
    /// <summary>
    /// Time only advances by a fixed 0.05 on each Engine.Step, unlike Unity, where it follows real
    /// frame time.
    /// </summary>
    public static float time, deltaTime = 0.05f;
}

public static class Debug
{
    public static void Log(object message) { Console.WriteLine(message); }
    public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
    public static void LogErrorFormat(string format, params object[] args) { Console.Error.WriteLine(format, args); }
}

public class TextAsset { public string text; }

public static class Resources
{
    public static T Load<T>(string path) where T : TextAsset, new()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
        return File.Exists(file) ? new T { text = File.ReadAllText(file) } : null;
    }
}

public static class Application
{
    /// <summary>
    /// This is a fixed relative folder, unlike Unity, which gives an absolute path per platform.
    /// </summary>
    public static string persistentDataPath = "PlayerData/";
}

public static class PlayerPrefs
{
    static Dictionary<string, int> s_values;
    static string s_file;

    static Dictionary<string, int> Values()
    {
        string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        if (s_file != file) s_values = File.Exists(s_file = file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        return s_values;
    }

    public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out int v) ? v : defaultValue;
    /// <summary>
    /// Each SetInt writes the whole file at once, unlike Unity, which keeps changes in memory until
    /// Save or quit.
    /// </summary>
    public static void SetInt(string key, int value) { Values()[key] = value; Save(); }

    static void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(s_file, s_values.Select(p => p.Key + "=" + p.Value));
    }
}

public static class Engine
{
    static List<Coroutine> s_coroutines = new List<Coroutine>();
    static HashSet<Component> s_started = new HashSet<Component>();

    public static void Step()
    {
        Time.time += Time.deltaTime;
        MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>();
        foreach (MonoBehaviour b in live) if (b != null && s_started.Add(b)) SendMessage(b, "Start");
        foreach (MonoBehaviour b in live) if (b != null) SendMessage(b, "Update");
        foreach (Coroutine c in s_coroutines.ToArray()) c.Resume();
        s_coroutines.RemoveAll(c => c.m_done);
    }

    public static void Run(Func<bool> until, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !until(); ++i) Step();
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        Coroutine c = new Coroutine { m_owner = owner, m_routine = routine };
        c.Resume();
        if (!c.m_done) s_coroutines.Add(c);
        return c;
    }

    internal static void SendMessage(Component c, string message)
    {
        for (Type t = c.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (m != null) { m.Invoke(c, null); return; }
        }
    }
}
}
