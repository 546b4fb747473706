// A plain stand-in for the Unity engine: only what src/ calls and what example/Play.cs needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 down => new(0, -1, 0);
    public static Vector3 left => new(-1, 0, 0);
    public static Vector3 right => new(1, 0, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        var d = new Vector3(target.x - current.x, target.y - current.y, target.z - current.z);
        float k = maxDistanceDelta / d.magnitude;
        return d.magnitude <= maxDistanceDelta ? target : new(current.x + d.x * k, current.y + d.y * k, current.z + d.z * k);
    }

    public override string ToString() => $"({x}, {y}, {z})";
}

public record struct Vector3Int(int x, int y, int z);

public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow }

public static class Input
{
    public static readonly HashSet<KeyCode> held = new();
    public static bool GetKey(KeyCode key) => held.Contains(key);
}

public static class Time
{
    public static float deltaTime;
}

public class Object
{
    public string name;
}

public class Sprite : Object { }

public class Transform
{
    public Vector3 position;
}

public class GameObject : Object
{
    public static readonly List<GameObject> scene = new();
    /// <summary>
    /// The tag stays null unless it is set, unlike Unity, where a new GameObject is tagged
    /// "Untagged".
    /// </summary>
    public string tag;
    /// <summary>
    /// Transform here is not a Component and is not in components, so
    /// GetComponent&lt;Transform&gt;() gives null, unlike Unity.
    /// </summary>
    public Transform transform = new();
    public List<Component> components = new();

    public GameObject() => scene.Add(this);

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class MonoBehaviour : Component
{
    static readonly List<IEnumerator> routines = new();

    // Runs the routine at once up to its first yield.
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add(routine);
    }

    // One frame: every Update, then each coroutine that was waiting, then every LateUpdate.
    public static void Frame()
    {
        var all = GameObject.scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        var waiting = routines.ToList();
        all.ForEach(b => b.Call("Update"));
        waiting.FindAll(r => !r.MoveNext()).ForEach(r => routines.Remove(r));
        all.ForEach(b => b.Call("LateUpdate"));
    }

    /// <summary>
    /// Only non-public Update and LateUpdate are found, so a public one is never called, unlike
    /// Unity.
    /// </summary>
    void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

// A one-unit box around its transform's position.
public class Collider2D : Component { }

public struct RaycastHit2D
{
    public Collider2D collider;
}

public static class Physics2D
{
    // Walks the segment in steps of a hundredth and gives the first box met.
    public static RaycastHit2D Raycast(Vector3 origin, Vector3 direction, float distance)
    {
        var boxes = GameObject.scene.SelectMany(o => o.components).OfType<Collider2D>().ToList();
        for (float s = 0; s <= distance; s += 0.01f)
        {
            Vector3 at = new(origin.x + direction.x / direction.magnitude * s, origin.y + direction.y / direction.magnitude * s, 0);
            var hit = boxes.Find(c => Math.Abs(c.transform.position.x - at.x) <= 0.5f && Math.Abs(c.transform.position.y - at.y) <= 0.5f);
            if (hit != null) return new RaycastHit2D { collider = hit };
        }
        return default;
    }
}
