// Stand-in for the Unity engine (UnityEngine): the part of its API that the game calls, and the
// engine's own loop, which a host drives with Engine.Step. It draws nothing and plays no sound: audio
// sources only keep time, rigidbodies only fall and take velocity, and colliders are boxes for rays and triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<(Object obj, float at)> doomed = new List<(Object, float)>();
    static List<(MonoBehaviour owner, IEnumerator routine, float wake, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)>();
    static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    // Set by Application.Quit; the host ends its loop.
    public static bool quit;

    public static void Reset() {
        foreach (var g in objects.ToArray()) Kill(g);
        doomed.Clear(); routines.Clear(); touching.Clear(); Input.Clear();
        Time.time = 0; Time.frameCount = 0; quit = false;
    }

    // One frame: Start for new scripts, Update, coroutines, audio and physics, triggers, destroys.
    public static void Step(float dt) {
        Time.deltaTime = dt; Time.time += dt; Time.frameCount++;
        var live = All<MonoBehaviour>();
        foreach (var b in live) if (!b.started) { b.started = true; Send(b, "Start"); }
        foreach (var b in live) if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update");
        foreach (var r in routines.ToArray())
            if (r.frame < Time.frameCount && Time.time >= r.wake) {
                routines.Remove(r);
                if (r.owner != null && r.owner.gameObject.activeInHierarchy) Run(r.owner, r.routine);
            }
        foreach (var c in All<Component>()) c.Tick(dt);
        var colliders = All<BoxCollider>();
        var now = new HashSet<(Collider, Collider)>();
        foreach (var t in colliders.Where(c => c.isTrigger))
            foreach (var c in colliders)
                if (c.gameObject != t.gameObject && t.Overlaps(c) && now.Add((t, c)) && !touching.Contains((t, c)))
                    foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(b, "OnTriggerEnter", c);
        touching = now;
        Input.Clear(false);
        foreach (var d in doomed.ToArray()) if (Time.time >= d.at) { doomed.Remove(d); Kill(d.obj); }
    }

    internal static List<T> All<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray())
        .OfType<T>().Where(c => (c as Component).enabled).ToList();

    internal static void Awake(Component c) {
        if (c.awoken) return;
        c.awoken = true;
        Send(c, "Awake");
    }

    static void Send(Component c, string message, params object[] args) =>
        c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);

    internal static void Run(MonoBehaviour owner, IEnumerator routine) {
        if (routine.MoveNext())
            routines.Add((owner, routine, routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0, Time.frameCount));
    }

    static void Kill(Object o) {
        o.destroyed = true;
        if (o is Component c) { c.gameObject.components.Remove(c); return; }
        var g = (GameObject)o;
        foreach (var k in g.transform.children.ToArray()) Kill(k.gameObject);
        g.transform.parent?.children.Remove(g.transform);
        objects.Remove(g);
        foreach (var k in g.components) k.destroyed = true;
    }
}

public class Object
{
    internal bool destroyed;
    public virtual string name { get; set; }

    /// <summary>
    /// Here a destroyed object compares equal to null only after the engine step that carries out
    /// its Destroy, as in Unity, where Destroy also takes effect after the current update loop.
    /// </summary>
    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((obj, Time.time + t));

    public static T[] FindObjectsOfType<T>() where T : Component => Engine.All<T>().ToArray();

    // Clones the object's hierarchy with its components; references inside it point into the clone.
    public static T Instantiate<T>(T original) where T : Object {
        var map = new Dictionary<Object, Object>();
        GameObject copy = Clone(original as GameObject ?? ((Component)(Object)original).gameObject, null, map);
        foreach (var (a, b) in map)
            if (a is Component c && !(a is Transform)) {
                ((Component)b).enabled = c.enabled;
                for (Type t = a.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        object v = f.GetValue(a);
                        f.SetValue(b, v is Object o && map.TryGetValue(o, out var m) ? m : v);
                    }
            }
        if (copy.activeInHierarchy) foreach (var c in copy.Tree()) Engine.Awake(c);
        return (T)map[original];
    }

    static GameObject Clone(GameObject g, Transform parent, Dictionary<Object, Object> map) {
        var n = new GameObject(g.name) { layer = g.layer, active = g.active };
        Transform s = g.transform, t = n.transform;
        (t.lp, t.lr, t.ls, t.p) = (s.lp, s.lr, s.ls, parent);
        parent?.children.Add(t);
        map[g] = n; map[s] = t;
        foreach (var c in g.components) if (c != s) map[c] = n.Attach((Component)Activator.CreateInstance(c.GetType(), true));
        foreach (var k in s.children) Clone(k.gameObject, t, map);
        return n;
    }
}

public class GameObject : Object
{
    internal List<Component> components = new List<Component>();
    internal bool active = true;
    public Transform transform { get; }
    public int layer;

    public GameObject(string name = "New Game Object", params Type[] types) {
        this.name = name;
        transform = (Transform)Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
        Engine.objects.Add(this);
        foreach (var t in types) if (t != typeof(RectTransform)) AddComponent(t);
    }

    internal Component Attach(Component c) { c.gameObject = this; components.Add(c); return c; }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    // Like Unity's serializer, gives a script's public arrays and events empty values, not null.
    public Component AddComponent(Type type) {
        var c = Attach((Component)Activator.CreateInstance(type, true));
        foreach (var f in type.GetFields())
            if (!f.IsStatic && f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType == typeof(Events.UnityEvent)))
                f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : new Events.UnityEvent());
        if (activeInHierarchy) Engine.Awake(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T GetComponentInChildren<T>() {
        if (!activeInHierarchy) return default;
        T c = GetComponent<T>();
        foreach (var k in transform.children) if (c == null) c = k.gameObject.GetComponentInChildren<T>();
        return c;
    }

    internal IEnumerable<Component> Tree() =>
        components.ToArray().Concat(transform.children.Where(k => k.gameObject.active).SelectMany(k => k.gameObject.Tree()));

    public bool activeSelf => active;
    public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) {
        active = value;
        if (activeInHierarchy) foreach (var c in Tree().ToArray()) Engine.Awake(c);
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
}

public class Component : Object
{
    internal bool awoken, started;
    /// <summary>
    /// Unity declares enabled on Behaviour, Collider and Renderer and not on Component; this stub
    /// gives every component the field, including Transform.
    /// </summary>
    public bool enabled = true;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    internal virtual void Tick(float dt) { }
}

public class Transform : Component
{
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;
    internal Transform p;
    internal List<Transform> children = new List<Transform>();

    // Setting the parent keeps the world position and rotation, as in Unity.
    public Transform parent {
        get => p;
        set {
            Vector3 pos = position; Quaternion rot = rotation;
            p?.children.Remove(this);
            p = value;
            p?.children.Add(this);
            position = pos; rotation = rot;
        }
    }

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Quaternion localRotation { get => lr; set => lr = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
    public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);

    public Vector3 position {
        get => p == null ? lp : p.position + p.rotation * Vector3.Scale(p.lossyScale, lp);
        set {
            if (p == null) { lp = value; return; }
            Vector3 l = Quaternion.Inverse(p.rotation) * (value - p.position), s = p.lossyScale;
            lp = new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }
    }

    public Quaternion rotation {
        get => p == null ? lr : p.rotation * lr;
        set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
    }

    public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

    public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta = new Vector2(100, 100);
}

public class MonoBehaviour : Component
{
    /// <summary>
    /// Unity's StartCoroutine returns a Coroutine handle that can be stopped or yielded on; this
    /// stub returns nothing, so a routine once started can only run to its end.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
    public static int frameCount { get; internal set; }
}

public enum KeyCode { Escape }

// The host sets the input of each frame: Press/Release buttons, PressKey, mouseDelta.
public static class Input
{
    static HashSet<string> down = new HashSet<string>(), held = new HashSet<string>();
    static HashSet<KeyCode> keys = new HashSet<KeyCode>();
    public static Vector2 mouseDelta;

    public static void Press(string button) { down.Add(button); held.Add(button); }
    public static void Release(string button) => held.Remove(button);
    public static void PressKey(KeyCode key) => keys.Add(key);

    public static bool GetButtonDown(string button) => down.Contains(button);
    public static bool GetButton(string button) => held.Contains(button);
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    public static float GetAxisRaw(string axis) => axis == "Mouse X" ? mouseDelta.x : axis == "Mouse Y" ? mouseDelta.y : 0;

    internal static void Clear(bool all = true) {
        down.Clear(); keys.Clear(); mouseDelta = default;
        if (all) held.Clear();
    }
}

public static class Application
{
    public static void Quit() => Engine.quit = true;
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static bool visible = true;
    public static CursorLockMode lockState;
}

public static class Gizmos
{
    /// <summary>
    /// Empty here, while Unity draws the ray as a line in the scene view when gizmos are drawn.
    /// </summary>
    public static void DrawRay(Ray r) { }
}

public class HideInInspector : Attribute { }

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

// Layers come from the project's ProjectSettings/TagManager.asset, beside the program.
public struct LayerMask
{
    static string[] names;
    public int value;
    public static implicit operator int(LayerMask m) => m.value;
    public static implicit operator LayerMask(int v) => new LayerMask { value = v };

    public static int NameToLayer(string name) {
        names ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
            .SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.TrimStart().StartsWith("-"))
            .Select(l => l.Trim().TrimStart('-').Trim()).ToArray();
        return Array.IndexOf(names, name);
    }

    /// <summary>
    /// The stub adds the layer bits, so a name given twice adds its bit twice and carries into
    /// another bit, where Unity ORs them.
    /// </summary>
    public static int GetMask(params string[] layers) => layers.Sum(l => 1 << NameToLayer(l));
}

public struct Ray
{
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct RaycastHit
{
    public Transform transform;
    public float distance;
}

public static class Physics
{
    public static Vector3 gravity = new Vector3(0, -9.81f, 0);

    // Nearest enabled box on the mask within maxDistance; a box that holds the ray's origin is not hit.
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
        hit = default;
        bool found = false;
        foreach (var c in Engine.All<BoxCollider>()) {
            if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
            Transform t = c.transform;
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 s = t.lossyScale, o = inv * (ray.origin - t.position), d = inv * ray.direction;
            float near = float.MinValue, far = float.MaxValue;
            for (int i = 0; i < 3; i++) {
                float hi = c.size[i] / 2 * s[i], lo = -hi;
                if (Math.Abs(d[i]) < 1e-7f) { if (o[i] < lo || o[i] > hi) far = -1; continue; }
                float a = (lo - o[i]) / d[i], b = (hi - o[i]) / d[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            if (near < 0 || near > far || near > maxDistance || found && near >= hit.distance) continue;
            hit = new RaycastHit { transform = t, distance = near };
            found = true;
        }
        return found;
    }
}

public enum ForceMode { VelocityChange }

public class Rigidbody : Component
{
    public bool isKinematic, useGravity = true;
    public Vector3 velocity;

    public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

    internal override void Tick(float dt) {
        if (isKinematic) { velocity = Vector3.zero; return; }
        if (useGravity) velocity += Physics.gravity * dt;
        transform.position += velocity * dt;
    }
}

public class Collider : Component
{
    public bool isTrigger;
}

public class BoxCollider : Collider
{
    public Vector3 size = Vector3.one;

    /// <summary>
    /// Compares world-axis boxes from the object positions, ignoring rotation, so a turned box
    /// tests as if unturned, unlike Unity's oriented colliders.
    /// </summary>
    internal bool Overlaps(BoxCollider o) {
        Vector3 gap = transform.position - o.transform.position, reach = Half() + o.Half();
        for (int i = 0; i < 3; i++)
            if (Math.Abs(gap[i]) > reach[i]) return false;
        return true;
    }

    Vector3 Half() => Vector3.Scale(size, transform.lossyScale) / 2;
}

public class Camera : Component
{
    public float fieldOfView = 60;
    /// <summary>
    /// Unity's Camera.main returns the first enabled camera tagged MainCamera; this stub takes the
    /// first enabled camera of any tag.
    /// </summary>
    public static Camera main => Engine.All<Camera>().FirstOrDefault();
}

public class Material : Object
{
    public Color color = Color.white;
    public Material() { }
    public Material(Material source) { name = source.name; color = source.color; }
}

public class MeshRenderer : Component
{
    Material shared;
    bool own;
    public Rendering.ShadowCastingMode shadowCastingMode;

    // The first read after a set gives this renderer its own copy, as in Unity.
    public Material material {
        get { if (!own && shared != null) { shared = new Material(shared); own = true; } return shared; }
        set { shared = value; own = false; }
    }
}

public class AudioClip : Object
{
    public float length { get; private set; }

    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
        new AudioClip { name = name, length = (float)lengthSamples / frequency };
}

public class AudioSource : Component
{
    public AudioClip clip;
    public bool loop, playOnAwake = true;
    public float volume = 1, time;
    public bool isPlaying { get; private set; }

    public void Play() { time = 0; isPlaying = clip != null; }
    public void Stop() { time = 0; isPlaying = false; }

    void Awake() { if (playOnAwake) Play(); }

    internal override void Tick(float dt) {
        if (!isPlaying) return;
        time += dt;
        if (time < clip.length) return;
        if (loop) time = Mathf.Repeat(time, clip.length); else Stop();
    }
}

public class Sprite : Object { }

public class Font : Object { }
