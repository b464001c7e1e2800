// A plain stand-in for the Unity engine, which is not rebuilt here: only the members that the scripts, the
// example host and the tests call, with Engine.Frame as the host's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal static readonly List<GameObject> scene = new List<GameObject>();

    public static T[] FindObjectsOfType<T>() where T : Component
    {
        return scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    /// <summary>
    /// Only GameObject originals work here, since the cast throws for a component, while Unity also
    /// clones components. Awake also runs on every clone even when the copy starts inactive,
    /// whereas Unity waits until the object is active.
    /// </summary>
    public static T Instantiate<T>(T original) where T : Object
    {
        var source = (GameObject)(Object)original;
        var copy = new GameObject();
        copy.activeSelf = source.activeSelf;
        var copies = new Dictionary<object, object> { [source] = copy, [source.transform] = copy.transform };
        foreach (var component in source.components.Skip(1))
        {
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
            copies[component] = clone;
        }
        foreach (var clone in copy.components)
        {
            for (var type = clone.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(clone) is object value && copies.TryGetValue(value, out var mapped))
                        field.SetValue(clone, mapped);
                }
            }
        }
        foreach (var behaviour in copy.components.OfType<MonoBehaviour>())
            behaviour.Send("Awake");
        return (T)(Object)copy;
    }

    /// <summary>
    /// Empty here; in Unity it keeps the object alive across level loads.
    /// </summary>
    public static void DontDestroyOnLoad(Object target)
    {
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    public bool activeSelf = true;
    public Transform transform;

    public GameObject()
    {
        scene.Add(this);
        transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public Component GetComponent(Type type)
    {
        return components.Find(type.IsInstanceOfType);
    }

    public T GetComponent<T>() where T : Component
    {
        return (T)GetComponent(typeof(T));
    }

    public void SetActive(bool value)
    {
        activeSelf = value;
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform
    {
        get { return gameObject.transform; }
    }

    public Component[] GetComponentsInChildren(Type type)
    {
        var found = gameObject.components.Where(type.IsInstanceOfType).ToList();
        foreach (var child in transform.children)
            found.AddRange(child.GetComponentsInChildren(type));
        return found.ToArray();
    }
}

public class Transform : Component
{
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 position;

    /// <summary>
    /// Unlike in Unity, the transform is not removed from a previous parent's children.
    /// </summary>
    public void SetParent(Transform parent)
    {
        parent.children.Add(this);
    }
}

public class MonoBehaviour : Component
{
    bool started;

    internal void Send(string message)
    {
        // Only public parameterless methods are found here, while Unity also calls private Awake,
        // Start and Update.
        GetType().GetMethod(message, Type.EmptyTypes)?.Invoke(this, null);
    }

    internal void RunFrame()
    {
        if (!started)
        {
            started = true;
            Send("Start");
        }
        Send("Update");
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
}

public class WheelCollider : Component
{
    public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1, asymptoteValue = 0.75f };
    public float sidewaysSlip;

    /// <summary>
    /// Always reports ground contact here; Unity returns false when the wheel touches nothing.
    /// </summary>
    public bool GetGroundHit(out WheelHit hit)
    {
        hit = new WheelHit { sidewaysSlip = sidewaysSlip };
        return true;
    }
}

public struct WheelFrictionCurve
{
    public float stiffness;
    public float asymptoteValue;
}

public struct WheelHit
{
    public float sidewaysSlip;
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public float magnitude
    {
        get { return MathF.Sqrt(x * x + y * y + z * z); }
    }

    public override string ToString()
    {
        return FormattableString.Invariant($"({x}, {y}, {z})");
    }
}

public struct Color
{
    public float r, g, b, a;
    public static readonly Color white = new Color { r = 1, g = 1, b = 1, a = 1 };
}

public static class Gizmos
{
    public static Color color;
    public static readonly List<(Vector3 from, Vector3 to, Color color)> drawn = new List<(Vector3, Vector3, Color)>();

    public static void DrawLine(Vector3 from, Vector3 to)
    {
        drawn.Add((from, to, color));
    }
}

public class AddComponentMenuAttribute : Attribute
{
    public AddComponentMenuAttribute(string menuName)
    {
    }
}

public class HideInInspectorAttribute : Attribute
{
}

public enum KeyCode
{
    Space,
    G
}

public static class Input
{
    internal static KeyCode[] held = new KeyCode[0], heldBefore = held;

    public static bool GetKey(KeyCode key)
    {
        return held.Contains(key);
    }

    public static bool GetKeyDown(KeyCode key)
    {
        return held.Contains(key) && !heldBefore.Contains(key);
    }

    public static bool GetKeyUp(KeyCode key)
    {
        return !held.Contains(key) && heldBefore.Contains(key);
    }
}

public static class Time
{
    public static float deltaTime;
}

public static class Mathf
{
    public static float Abs(float value)
    {
        return Math.Abs(value);
    }
}

public static class Resources
{
    public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    /// <summary>
    /// The type argument is ignored here; Unity returns null when the asset at the path is not of
    /// that type.
    /// </summary>
    public static Object Load(string path, Type systemTypeInstance)
    {
        return assets.GetValueOrDefault(path);
    }
}

public class AsyncOperation
{
    public float progress = 0.9f;
    public bool isDone;
    public bool allowSceneActivation;
    internal string level;
}

public static class Application
{
    internal static AsyncOperation loading;

    public static AsyncOperation LoadLevelAsync(string name)
    {
        return loading = new AsyncOperation { level = name };
    }
}

public static class Engine
{
    // One frame: returns the level that was loaded in it, or null.
    public static string Frame(float deltaTime, params KeyCode[] held)
    {
        Time.deltaTime = deltaTime;
        Input.heldBefore = Input.held;
        Input.held = held;
        string loaded = null;
        var loading = Application.loading;
        if (loading != null && loading.allowSceneActivation)
        {
            loading.progress = 1;
            loading.isDone = true;
            loaded = loading.level;
            Application.loading = null;
        }
        foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            behaviour.RunFrame();
        return loaded;
    }
}
