// Stand-in for the Unity engine's host side, not Unity's API: the scene, its serialized fields, the input axes and the frame loop.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine;

public static class Engine
{
    public static readonly Dictionary<string, float> Axes = new();
    internal static readonly List<GameObject> Objects = new();
    private static readonly List<(IEnumerator Routine, float ResumeAt)> _coroutines = new();
    private static readonly FrameContext _context = new();
    private static HashSet<(BoxCollider2D, BoxCollider2D)> _contacts = new();
    private const BindingFlags _members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static void LoadScene()
    {
        Objects.Clear();
        Axes.Clear();
        _coroutines.Clear();
        _contacts.Clear();
    }

    public static void Set(object target, params (string Field, object Value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            Find(target, type => type.GetField(field, _members)).SetValue(target, value);
        }
    }

    public static void Run(float seconds)
    {
        var last = Time.frameCount + (int)MathF.Round(seconds / Time.fixedDeltaTime);
        Run(() => Time.frameCount >= last);
    }

    public static void Run(Func<bool> done)
    {
        var previous = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(_context);
        var clock = Stopwatch.StartNew();
        for (var frames = 1; !done(); frames++)
        {
            Frame();
            Thread.Sleep(TimeSpan.FromSeconds(Math.Max(0, frames * Time.fixedDeltaTime - clock.Elapsed.TotalSeconds)));
        }
        SynchronizationContext.SetSynchronizationContext(previous);
    }

    internal static void Call(object target, string method, params object[] arguments)
    {
        Find(target, type => type.GetMethod(method, _members))?.Invoke(target, arguments);
    }

    private static T Find<T>(object target, Func<Type, T> member) where T : class
    {
        var type = target.GetType();
        while (type != null && member(type) == null)
        {
            type = type.BaseType;
        }
        return type == null ? null : member(type);
    }

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            _coroutines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.Seconds ?? 0)));
        }
    }

    private static void Frame()
    {
        Time.frameCount++;
        var components = Objects.SelectMany(o => o.Components).ToList();
        var behaviours = components.OfType<MonoBehaviour>().ToList();
        // Start, FixedUpdate and Update reach every behaviour here, disabled ones and those on
        // inactive objects included, unlike Unity; FixedUpdate also runs once per frame instead of
        // on its own clock.
        foreach (var behaviour in behaviours.Where(b => !b.Started))
        {
            behaviour.Started = true;
            Call(behaviour, "Start");
        }
        behaviours.ForEach(b => Call(b, "FixedUpdate"));
        Physics(components);
        behaviours.ForEach(b => Call(b, "Update"));
        // Unlike Unity, routines here keep running after their object is deactivated.
        var due = _coroutines.Where(c => c.ResumeAt <= Time.time).ToList();
        _coroutines.RemoveAll(due.Contains);
        due.ForEach(c => Resume(c.Routine));
        _context.Drain();
    }

    private static void Physics(List<Component> components)
    {
        foreach (var body in components.OfType<Rigidbody2D>())
        {
            body.transform.position += body.velocity * Time.fixedDeltaTime;
        }
        var colliders = components.OfType<BoxCollider2D>().ToList();
        // Any two overlapping boxes raise OnCollisionEnter2D here, with no Rigidbody2D needed and
        // no push-apart, unlike Unity's physics.
        var touching = (from a in colliders from b in colliders where a != b && Overlap(a, b) select (a, b)).ToHashSet();
        var entered = touching.Except(_contacts).ToList();
        _contacts = touching;
        foreach (var (collider, other) in entered)
        {
            collider.gameObject.Components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, "OnCollisionEnter2D", new Collision2D(other)));
        }
    }

    private static bool Overlap(BoxCollider2D a, BoxCollider2D b)
    {
        return Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < a.size.x + b.size.x
            && Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < a.size.y + b.size.y;
    }

    private class FrameContext : SynchronizationContext
    {
        private readonly ConcurrentQueue<(SendOrPostCallback, object)> _posted = new();

        public override void Post(SendOrPostCallback callback, object state) => _posted.Enqueue((callback, state));

        public void Drain()
        {
            while (_posted.TryDequeue(out var post))
            {
                post.Item1(post.Item2);
            }
        }
    }
}
