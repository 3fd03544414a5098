// Stand-in for the Unity engine: only the members that src/ calls, plus Engine.Start and Engine.Frame,
// which play the Unity player's part. Unity itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> Objects = new();
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> Routines = new();
    static readonly List<Action> later = new();
    static readonly Stopwatch clock = new();
    static Action[] scenes;
    internal static int scene, pending = -1;

    /// <summary>
    /// Drops all objects of an earlier start, sets the time scale back to 1 and loads scene 0; each
    /// scene is a method that creates its objects.
    /// </summary>
    public static void Start(params Action[] buildOrder)
    {
        scenes = buildOrder;
        Objects.Clear();
        Routines.Clear();
        later.Clear();
        Time.timeScale = 1;
        clock.Restart();
        Load(0);
    }

    /// <summary>
    /// Start once, then Update, on each active script; then each coroutine moves one step and what was
    /// left for this frame runs; then a pending scene load happens.
    /// </summary>
    public static void Frame()
    {
        Time.deltaTime = (float)clock.Elapsed.TotalSeconds * Time.timeScale;
        clock.Restart();
        foreach (MonoBehaviour script in Objects.Where(o => o.activeSelf).SelectMany(o => o.scripts).ToList())
        {
            if (!script.started)
            {
                script.started = true;
                script.Call("Start");
            }
            script.Call("Update");
        }
        foreach (var r in Routines.ToList().Where(r => !r.routine.MoveNext()))
        {
            Routines.Remove(r);
        }
        Action[] now = later.ToArray();
        later.Clear();
        Array.ForEach(now, a => a());
        if (pending >= 0)
        {
            Load(pending);
        }
    }

    internal static void Later(Action action) => later.Add(action);

    static void Load(int index)
    {
        pending = -1;
        foreach (GameObject o in Objects.Where(o => !o.kept).ToList())
        {
            if (o.activeSelf && o.awake)
            {
                o.SendMessage("OnDisable");
            }
            Objects.Remove(o);
        }
        Routines.RemoveAll(r => !Objects.Contains(r.owner.gameObject));
        scene = index;
        int first = Objects.Count;
        scenes[index]();
        foreach (GameObject o in Objects.Skip(first).Where(o => o.activeSelf).ToList())
        {
            o.Enable();
        }
    }
}

public class Object
{
    public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
}

public class MonoBehaviour : Object
{
    internal bool started;
    public GameObject gameObject { get; internal set; }

    public static void print(object message) => Debug.Log(message);

    /// <summary>
    /// Runs the routine to its first yield at once; the engine moves it one step a frame after.
    /// </summary>
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            Engine.Routines.Add((this, routine));
        }
    }

    internal void Call(string method) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
}

public class SerializeField : Attribute
{
}

public class GameObject : Object
{
    internal readonly List<MonoBehaviour> scripts = new();
    internal bool awake, kept;
    public string name;

    public GameObject(string name)
    {
        this.name = name;
        Engine.Objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.activeSelf && o.name == name);

    public T AddComponent<T>() where T : MonoBehaviour, new()
    {
        T script = new T { gameObject = this };
        scripts.Add(script);
        return script;
    }

    public T GetComponent<T>() => scripts.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Awake on first activation, then OnEnable or OnDisable on each change.
    /// </summary>
    public void SetActive(bool value)
    {
        if (value == activeSelf)
        {
            return;
        }
        activeSelf = value;
        if (value)
        {
            Enable();
        }
        else if (awake)
        {
            SendMessage("OnDisable");
        }
    }

    /// <summary>
    /// Calls the method of that name on each script of this object, public or not.
    /// </summary>
    public void SendMessage(string methodName) => scripts.ToList().ForEach(s => s.Call(methodName));

    internal void Enable()
    {
        if (!awake)
        {
            awake = true;
            SendMessage("Awake");
        }
        SendMessage("OnEnable");
    }
}

public static class Time
{
    public static float timeScale { get; set; } = 1;
    public static float deltaTime { get; internal set; }
}

public static class Random
{
    static readonly System.Random random = new();

    public static int Range(int min, int max) => random.Next(min, max);
}

/// <summary>
/// Kept in a file in the working folder, so values last from one run to the next.
/// </summary>
public static class PlayerPrefs
{
    const string File = "PlayerPrefs.txt";
    static readonly Dictionary<string, int> values = System.IO.File.Exists(File)
        ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
        : new();

    public static int GetInt(string key) => values.GetValueOrDefault(key);

    public static void SetInt(string key, int value)
    {
        values[key] = value;
        System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value));
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class JsonUtility
{
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
}

public static class Application
{
    public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
}
