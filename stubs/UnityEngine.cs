// Stand-in for the Unity engine's UnityEngine API: only the members that the scripts, RD.Utility and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class SerializeField : Attribute
{
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
    /// <summary>
    /// Empty here, so nothing is added; Unity adds the required component along with the script.
    /// </summary>
    public RequireComponent(Type type)
    {
    }
}

public record struct Vector2(float x, float y)
{
    public static Vector2 left => new(-1, 0);
    public static Vector2 right => new(1, 0);
    public static Vector2 operator *(Vector2 vector, float factor) => new(vector.x * factor, vector.y * factor);
    public static implicit operator Vector3(Vector2 vector) => new(vector.x, vector.y);
    public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
}

public record struct Vector3(float x, float y, float z = 0)
{
    public static Vector3 zero => new(0, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static implicit operator Vector2(Vector3 vector) => new(vector.x, vector.y);
}

public record struct Quaternion(Vector3 eulerAngles)
{
    public static Quaternion Euler(float x, float y, float z) => new(new Vector3(x, y, z));
}

public record struct Color(float r, float g, float b, float a);

public static class Mathf
{
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
}

public static class Random
{
    public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min);
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

public static class Time
{
    public static int frameCount { get; internal set; }
    public static float fixedDeltaTime => 0.02f;
    public static float deltaTime => fixedDeltaTime;
    public static float time => frameCount * fixedDeltaTime;
}

public static class Input
{
    /// <summary>
    /// An axis never set reads 0 here; Unity throws ArgumentException for an axis missing from its
    /// input settings.
    /// </summary>
    public static float GetAxis(string axisName) => Engine.Axes.GetValueOrDefault(axisName);
}

public class WaitForSeconds(float seconds)
{
    internal float Seconds { get; } = seconds;
}

public class GameObject
{
    internal readonly List<Component> Components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.Objects.Add(this);
    }

    public string name { get; }
    public string tag { get; set; } = "Untagged";
    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        Components.Add(component);
        Engine.Call(component, "Awake");
        return component;
    }
}

public class Component
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Behaviour : Component
{
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool Started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public class Transform : Component
{
    public Vector3 position { get; set; }

    /// <summary>
    /// The rotation is ignored here; Unity sets it too.
    /// </summary>
    public void SetPositionAndRotation(Vector3 position, Quaternion rotation) => this.position = position;
}

public class Rigidbody2D : Component
{
    /// <summary>
    /// No gravity here: a body moves only by its velocity, whereas a new Unity Rigidbody2D falls
    /// under gravity.
    /// </summary>
    public Vector2 velocity { get; set; }
}

public class Collider2D : Component
{
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size { get; set; } = new(1, 1);
}

public class Collision2D(Collider2D collider)
{
    public Collider2D collider { get; } = collider;
}

public class TrailRenderer : Behaviour
{
}

public class AudioClip
{
    public string name { get; set; }
}

public class AudioSource : Behaviour
{
    public AudioClip clip { get; set; }
    public float volume { get; set; } = 1;
    public float pitch { get; set; } = 1;

    public void Play() => Console.WriteLine($"{gameObject.name} plays {clip.name}");
}
