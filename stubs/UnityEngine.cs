// A plain stand-in for the Unity engine: only what the scripts call, with no rendering or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public record struct Vector3(float x, float y, float z) {
    public static Vector3 zero => new();
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1f;
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    public static Vector3 operator *(float f, Vector3 a) => a * f;
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

    // One frame toward the target: about two thirds of the way in smoothTime.
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime) {
        // The incoming velocity is ignored and overwritten, so no state carries between calls,
        // unlike Unity's SmoothDamp, which uses it to smooth motion.
        velocity = (target - current) * (1f / smoothTime);
        return current + velocity * Engine.frameTime;
    }
}

// Holds only the direction faced.
public record struct Quaternion(Vector3 forward);

public struct Bounds {
    Vector3 min, max;
    public Bounds(Vector3 center, Vector3 size) { min = center - size * 0.5f; max = center + size * 0.5f; }
    public Vector3 center => (min + max) * 0.5f;
    public void Encapsulate(Vector3 p) {
        min = new(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
        max = new(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
    }
}

public class Object {
    bool destroyed;

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
        GameObject prefab = (GameObject)original;
        GameObject copy = new() { tag = prefab.tag, transform = { position = position, rotation = rotation } };
        // Only component types are copied and their fields start fresh, unlike Unity, which clones
        // field values.
        prefab.components.ForEach(c => copy.AddComponent(c.GetType()));
        return copy;
    }

    public static void Destroy(Object o) {
        o.destroyed = true;
        // Removal is immediate here, whereas Unity destroys at the end of the current frame.
        Engine.scene.Remove(o as GameObject);
    }

    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
}

public class Transform {
    public Vector3 position;
    public Quaternion rotation = new(new(0f, 0f, 1f));
    public Vector3 forward => rotation.forward;
    public Vector3 up => new(0f, 1f, 0f); // bodies here stay upright

    public void LookAt(Vector3 point) {
        Vector3 d = point - position;
        rotation.forward = d * (1f / MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z));
    }
}

public class GameObject : Object {
    public string tag = "Untagged";
    public Transform transform = new();
    internal List<Component> components = new();

    // A prefab (inScene false) stays out of the scene.
    public GameObject(bool inScene = true) {
        if (inScene) Engine.scene.Add(this);
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() => (T)(object)AddComponent(typeof(T));

    internal Component AddComponent(Type type) {
        Component c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        components.Add(c);
        if (Engine.scene.Contains(this)) (c as MonoBehaviour)?.Call("Awake");
        return c;
    }

    /// <summary>
    /// A message no component answers is skipped silently here; Unity logs an error by default.
    /// </summary>
    public void SendMessage(string method) => components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Call(method));

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.tag == tag).ToArray();
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

/// <summary>
/// Cameras start disabled here, unlike Unity, where a new component is enabled.
/// </summary>
public class Camera : Component { public bool enabled; }

public class Animator : Component {
    Dictionary<string, bool> bools = new();
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

public class Rigidbody : Component {
    public Vector3 velocity;
    public void AddForce(Vector3 force) => velocity += force * 0.02f; // mass 1, one 0.02 s step
}

public class LineRenderer : Component {
    public Vector3[] points;
    public void SetVertexCount(int count) => points = new Vector3[count];
    public void SetPosition(int index, Vector3 position) => points[index] = position;
}

public class AudioSource : Component {
    public bool isPlaying;
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public record WaitForSeconds(float seconds);

public enum KeyCode { P }

public static class Input {
    public static HashSet<KeyCode> held = new();
    public static bool GetKey(KeyCode key) => held.Contains(key);
}

public static class Random {
    static System.Random r = new();
    static float F() => r.NextSingle() * 2f - 1f;
    public static Vector3 insideUnitSphere {
        get {
            Vector3 v;
            do v = new(F(), F(), F()); while (v.x * v.x + v.y * v.y + v.z * v.z > 1f);
            return v;
        }
    }
}

public static class Time {
    /// <summary>
    /// Always a fixed 1/60 s, not a measured frame time as in Unity.
    /// </summary>
    public static float deltaTime => Engine.frameTime;
}

public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
}

public class MonoBehaviour : Component {
    // The engine's messages are the scripts' own methods, found by name.
    internal void Call(string method) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

// Not Unity's: the scene, its clock and the frame loop.
public static class Engine {
    public const float frameTime = 1f / 60f;
    public static float time;
    public static List<GameObject> scene = new();
    static List<(IEnumerator routine, float due)> routines = new();
    static HashSet<MonoBehaviour> started = new();

    public static void Clear() { time = 0f; scene.Clear(); routines.Clear(); }

    // Runs a coroutine to its next yield; the first frame past the wait goes on.
    internal static void Resume(IEnumerator routine) {
        // Only WaitForSeconds yields work; any other value, null included, throws here, where
        // Unity waits a frame.
        if (routine.MoveNext()) routines.Add((routine, time + ((WaitForSeconds)routine.Current).seconds));
    }

    // One frame: due Starts, every Update, due coroutines, then bodies move; keys are let go.
    public static void Frame() {
        List<MonoBehaviour> all = scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        all.Where(started.Add).ToList().ForEach(m => m.Call("Start"));
        all.ForEach(m => m.Call("Update"));
        foreach (var r in routines.Where(r => time >= r.due).ToList()) {
            routines.Remove(r);
            Resume(r.routine);
        }
        foreach (GameObject g in scene) g.transform.position += (g.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero) * frameTime;
        time += frameTime;
        Input.held.Clear();
    }
}
