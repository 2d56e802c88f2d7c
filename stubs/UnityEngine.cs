// A plain stand-in for the Unity engine: only the members that src/ and the example host call.
// PlayerLoop.Frame runs a frame over one scene list; colliders are axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class SerializeField : Attribute { }

public record struct Vector3(float x, float y, float z) {
    public float x = x, y = y, z = z;
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    public static Vector3 operator *(float f, Vector3 a) => a * f;
}

public record struct Quaternion(N.Quaternion q) {
    internal const float Degree = MathF.PI / 180;
    public static Quaternion identity => new(N.Quaternion.Identity);
    public static Quaternion Euler(float x, float y, float z) => new(N.Quaternion.CreateFromYawPitchRoll(y * Degree, x * Degree, z * Degree));
    internal Quaternion Inverse => new(N.Quaternion.Inverse(q));
    public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
    public static Vector3 operator *(Quaternion a, Vector3 v) {
        var r = N.Vector3.Transform(new(v.x, v.y, v.z), a.q);
        return new(r.X, r.Y, r.Z);
    }
}

public static class Mathf {
    public static float Sqrt(float f) => MathF.Sqrt(f);
    /// <summary>
    /// Math.Clamp throws ArgumentException when min is greater than max, where Unity's Mathf.Clamp
    /// returns a value without throwing.
    /// </summary>
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public enum KeyCode { Backspace, Return, Escape, Space, A, D, R, S, W }
public enum CursorLockMode { None, Locked }

public static class Cursor {
    public static CursorLockMode lockState;
}

public static class Time {
    public static float deltaTime;
}

public static class Application {
    public static int targetFrameRate;
    internal static bool quit;
    public static void Quit() => quit = true;
}

public static class Input {
    internal static HashSet<KeyCode> held = new(), last = new();
    internal static float mouseX, mouseY;
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
    public static bool anyKeyDown => held.Except(last).Any();
    private static int Key(KeyCode key) => GetKey(key) ? 1 : 0;
    /// <summary>
    /// Horizontal and Vertical jump straight to -1, 0 or 1 here, unlike Unity's default axes, which
    /// ramp toward those values; an unknown axis name gives 0 here, where Unity throws an
    /// ArgumentException.
    /// </summary>
    public static float GetAxis(string axisName) => axisName switch {
        "Horizontal" => Key(KeyCode.D) - Key(KeyCode.A),
        "Vertical" => Key(KeyCode.W) - Key(KeyCode.S),
        "Mouse X" => mouseX,
        "Mouse Y" => mouseY,
        _ => 0,
    };
}

// A bit per layer.
public enum LayerMask { }

public class Object {
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Destroy(GameObject obj) {
        obj.destroyed = true;
        obj.transform.children.ForEach(child => Destroy(child.gameObject));
    }

    // Copies serialized fields; those that point inside the original point inside the copy.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
        // The copy is always made active below and gets no name, unlike Unity, where an instance
        // of an inactive original stays inactive.
        var copies = new Dictionary<object, object>();
        var copy = Clone(original, copies);
        foreach (var (from, to) in copies.Where(pair => pair.Key is Component)) {
            foreach (var field in from.GetType().GetFields(Members).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)))) {
                var value = field.GetValue(from);
                field.SetValue(to, value == null ? null : copies.GetValueOrDefault(value, value));
            }
        }
        (copy.transform.position, copy.transform.rotation, copy.activeSelf) = (position, rotation, true);
        return copy;
    }

    private static GameObject Clone(GameObject original, Dictionary<object, object> copies) {
        var copy = new GameObject(null) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        original.transform.children.ForEach(child => Clone(child.gameObject, copies));
        original.components.ForEach(component => copies[component] = copy.Add(component.GetType()));
        return copy;
    }
}

public class GameObject : Object {
    internal static List<GameObject> scene = new();
    internal List<Component> components = new();
    internal bool destroyed;
    public string tag;
    public int layer;
    public Transform transform { get; }
    public bool activeSelf { get; internal set; } = true;

    /// <summary>
    /// The name argument is dropped here; Unity keeps it as the object's name.
    /// </summary>
    public GameObject(string name) {
        transform = new Transform { gameObject = this };
        scene.Add(this);
    }

    internal bool Live => activeSelf && !destroyed && (transform.parent?.gameObject.Live ?? true);

    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

    internal Component Add(Type type) {
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
}

public class Transform : Component {
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    internal List<Transform> children => GameObject.scene.Select(o => o.transform).Where(t => t.parent == this).ToList();
    public Vector3 position {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : parent.rotation.Inverse * (value - parent.position);
    }
    public Quaternion rotation {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        internal set => localRotation = parent == null ? value : parent.rotation.Inverse * value;
    }
    public Vector3 right => rotation * new Vector3(1, 0, 0);
    public Vector3 forward => rotation * new Vector3(0, 0, 1);

    public void RotateAround(Vector3 point, Vector3 axis, float angle) {
        var turn = new Quaternion(N.Quaternion.CreateFromAxisAngle(new(axis.x, axis.y, axis.z), angle * Quaternion.Degree));
        position = point + turn * (position - point);
        rotation = turn * rotation;
    }
}

public class MonoBehaviour : Component {
    internal HashSet<string> sent = new();

    internal void Send(string message, params object[] args) =>
        GetType().GetMethod(message, Members)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
}

public class ParticleSystem : Component {
    internal int plays;
    public void Play() => plays++;
}

public class Collider : Component {
    public Vector3 size;
    public bool isTrigger;

    internal static List<Collider> All => GameObject.scene.Where(o => o.Live).SelectMany(o => o.components.OfType<Collider>()).ToList();

    internal float Gap(Vector3 point, Vector3 boxSize) {
        var (d, s) = (point - transform.position, (size + boxSize) * 0.5f);
        float Out(float a, float half) => MathF.Max(MathF.Abs(a) - half, 0);
        return new N.Vector3(Out(d.x, s.x), Out(d.y, s.y), Out(d.z, s.z)).Length();
    }
}

public class CharacterController : Collider {
    private HashSet<Collider> inside = new();

    /// <summary>
    /// Only the tops of solid boxes stop the controller here, and Move returns nothing; Unity's
    /// CharacterController is also blocked by walls and returns CollisionFlags.
    /// </summary>
    public void Move(Vector3 motion) {
        var (half, from) = (size.y / 2, transform.position);
        var to = from + motion;
        foreach (var solid in All.Where(c => !c.isTrigger && c != this)) {
            var top = solid.transform.position.y + solid.size.y / 2;
            if (from.y - half >= top - 0.01f && solid.Gap(to, size) == 0) {
                to.y = top + half;
            }
        }
        transform.position = to;
        foreach (var trigger in All.Where(c => c.isTrigger)) {
            if (trigger.Gap(to, size) > 0) {
                inside.Remove(trigger);
            } else if (inside.Add(trigger)) {
                trigger.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(script => script.Send("OnTriggerEnter", this));
            }
        }
    }
}

public static class Physics {
    public static bool CheckSphere(Vector3 position, float radius, LayerMask layerMask) =>
        Collider.All.Any(c => ((int)layerMask >> c.gameObject.layer & 1) == 1 && c.Gap(position, default) <= radius);
}

public static class PlayerLoop {
    public static void Frame(float deltaTime, IEnumerable<KeyCode> keys, float mouseX, float mouseY) {
        (Time.deltaTime, Input.last, Input.held, Input.mouseX, Input.mouseY) = (deltaTime, Input.held, new(keys), mouseX, mouseY);
        // Awake waits for the next pass of this loop here, while Unity calls it as soon as an
        // active object is instantiated.
        foreach (var message in new[] { "Awake", "Start", "Update" }) {
            foreach (var script in GameObject.scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) {
                if (script.gameObject.Live && (message == "Update" ? script.sent.Contains("Start") : script.sent.Add(message))) {
                    script.Send(message);
                }
            }
        }
        GameObject.scene.RemoveAll(o => o.destroyed);
    }
}
