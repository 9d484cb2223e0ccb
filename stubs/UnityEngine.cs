// Stand-in for the Unity engine (legacy 4.x API). Unity is a whole engine and is not rebuilt: this is
// the plain behaviour the game's scripts rely on (objects, components, the frame loop, coroutines,
// messages, copies, box colliders, clips, sounds, recorded GUI, input, prefs, WWW), with no rendering.
// Members marked "stand-in: for the host" are not Unity's: the example and the tests drive the engine
// through them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int ids;
        internal readonly int id = ++ids;
        internal bool destroyed;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object o) { if (!(o is null)) Engine.destroyQueue.Add(o); }

        /// <summary>
        /// Unity copies any Object, but this stub casts the original to GameObject, so passing a
        /// component throws InvalidCastException.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Copy((GameObject)original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public bool isStatic;
        internal bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes; unlike Unity, no OnEnable or OnDisable is sent.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Unity calls Awake at once when a component is added to an active object; here Awake and
        /// Start wait for the next Engine.Step.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);

        public Component[] GetComponentsInChildren(Type type)
        {
            var found = components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToList();
            foreach (Transform child in transform)
                if (child.gameObject.activeInHierarchy) found.AddRange(child.gameObject.GetComponentsInChildren(type));
            return found.ToArray();
        }

        /// <summary>
        /// A method no component has is skipped silently, whereas Unity's default SendMessage logs
        /// an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, methodName, value);
        }

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        public Animation animation => GetComponent<Animation>();
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Collider collider => GetComponent<Collider>();
        public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool active { get => gameObject.activeSelf; set => gameObject.SetActive(value); }
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public Component[] GetComponentsInChildren(Type type) => gameObject.GetComponentsInChildren(type);
        public Animation animation => gameObject.animation;
        public Renderer renderer => gameObject.renderer;
        public AudioSource audio => gameObject.audio;
        public Collider collider => gameObject.collider;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public ParticleEmitter particleEmitter => gameObject.particleEmitter;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPos, scale = Vector3.one;
        internal Quaternion localRot = Quaternion.identity;
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                SetParentRaw(value);
                position = p;
                rotation = r;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                scale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            }
        }

        internal void SetParentRaw(Transform value)
        {
            parentT?.children.Remove(this);
            parentT = value;
            value?.children.Add(this);
        }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 lossyScale => parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale);

        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPos + localRot * Vector3.Scale(scale, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            Vector3 q = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(q.x / scale.x, q.y / scale.y, q.z / scale.z);
        }

        public void Rotate(float x, float y, float z) { localRot = localRot * Quaternion.Euler(x, y, z); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation) { position = position + rotation * translation; }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center; // stand-in: for the host (BoxCollider's local box)
        public Vector3 size = Vector3.one; // stand-in: for the host
        public Bounds bounds => Bounds.Around(transform, center, size);
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class CharacterJoint : Component { }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static List<(Collider c, Bounds b)> world;
        static int worldFrame = -1;

        // The colliders' boxes, taken once a frame as a physics step does; fresh when asked.
        internal static List<(Collider c, Bounds b)> World(bool fresh)
        {
            if (fresh || worldFrame != Engine.frame)
                world = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>())
                    .Where(c => c.enabled && !c.destroyed).Select(c => (c, c.bounds)).ToList();
            worldFrame = Engine.frame;
            return world;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float best = distance;
            foreach (var (c, b) in World(false))
            {
                if (c.destroyed) continue;
                float near = 0, far = float.MaxValue;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = Axis(ray.origin, i), d = Axis(ray.direction, i), lo = Axis(b.min, i), hi = Axis(b.max, i);
                    if (Math.Abs(d) < 1e-9f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                // A ray that starts inside a box does not hit it, as in Unity.
                if (miss || near <= 0 || near > best) continue;
                best = near;
                hitInfo = new RaycastHit { transform = c.transform, collider = c };
            }
            return hitInfo.collider != null;
        }

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Raycast(new Ray(origin, direction), out hitInfo, float.MaxValue);

        public static Collider[] OverlapSphere(Vector3 position, float radius) => World(false).Where(x =>
        {
            Bounds b = x.b;
            var q = new Vector3(Math.Clamp(position.x, b.min.x, b.max.x), Math.Clamp(position.y, b.min.y, b.max.y), Math.Clamp(position.z, b.min.z, b.max.z));
            return !x.c.destroyed && Vector3.Distance(q, position) <= radius;
        }).Select(x => x.c).ToArray();
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length = 1; // stand-in: for the host
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class AnimationState
    {
        internal AnimationClip clip;
        public bool enabled;
        public string name;
        public float speed = 1;
        public float time;
        public float length => clip.length;
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        internal List<AnimationState> states = new List<AnimationState>();

        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            states.Add(new AnimationState { clip = clip, name = newName });
            if (this.clip == null) this.clip = clip;
        }

        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public bool isPlaying => states.Any(s => s.enabled);
        public IEnumerator GetEnumerator() => states.ToList().GetEnumerator();

        public bool Play() => clip != null && Play(clip.name);

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (var s in states)
                if (s != state && s.enabled) { s.enabled = false; s.time = 0; }
            state.enabled = true;
            return true;
        }

        /// <summary>
        /// No fade: the named clip starts at once and the others stop, just as with Play.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0; } }
        public void Rewind() { foreach (var s in states) s.time = 0; }

        // Moves the playing clips on and sends the events that playback passes.
        internal void Advance(float dt)
        {
            foreach (var s in states.ToArray())
            {
                if (!s.enabled) continue;
                float from = s.time;
                s.time += dt * s.speed;
                bool done = s.time >= s.length;
                foreach (var e in s.clip.events.ToArray())
                    if (s.enabled && e.time >= from && (e.time < s.time || done && e.time <= s.length))
                        gameObject.SendMessage(e.functionName, null);
                if (done && s.enabled) { s.enabled = false; s.time = 0; }
            }
        }
    }

    public class AudioClip : Object
    {
        public float length = 1; // stand-in: for the host
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        bool playing;
        float startedAt;
        public bool isPlaying => playing && clip != null && Time.time - startedAt < clip.length;
        /// <summary>
        /// No sound is made: Play only records the time, and isPlaying stays true for the clip's
        /// length.
        /// </summary>
        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() { playing = false; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class MovieTexture : Texture
    {
        public float duration = 1; // stand-in: for the host
        bool playing;
        float startedAt;
        public bool isPlaying => playing && Time.time - startedAt < duration;
        /// <summary>
        /// Nothing is decoded or shown; playing only lasts duration seconds.
        /// </summary>
        public void Play() { playing = true; startedAt = Time.time; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new Shader, even for a name Unity would not find; Unity returns null for
        /// such a name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Shader shader;
        public int renderQueue;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
        /// <summary>
        /// Gives the renderer's own array entry, whereas Unity's renderer.material makes an
        /// instance of the material for this renderer the first time it is read.
        /// </summary>
        public Material material { get => materials[0]; set => materials[0] = value; }
        /// <summary>
        /// A unit box around the transform, whatever the object's shape.
        /// </summary>
        public Bounds bounds => Bounds.Around(transform, Vector3.zero, Vector3.one);
    }

    public struct Particle
    {
        public Vector3 position;
        public float energy;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
        Particle[] live = new Particle[0];
        public Particle[] particles { get => (Particle[])live.Clone(); set => live = (Particle[])value.Clone(); }
    }

    public class ParticleAnimator : Component
    {
        public Color[] colorAnimation = new Color[5];
    }

    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
        public LightShadows shadows = LightShadows.Soft;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
    }

    public static class QualitySettings { public static int antiAliasing = 2; }

    public static class RenderSettings { public static Color ambientLight, fogColor; }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        public static bool anyKeyDown; // stand-in: for the host, set for one frame
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>(); // stand-in: for the host
        /// <summary>
        /// An axis the host has not set reads 0, whereas Unity throws for an axis that is not set
        /// up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720; // stand-in: set by the host
        /// <summary>
        /// The fullscreen argument is ignored.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, OSXDashboardPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
        public static string dataPath => AppContext.BaseDirectory + "Data";
        public static string loadedLevelName = "";
        public static readonly List<string> openedURLs = new List<string>(); // stand-in: for the host
        public static Action<string> sceneBuilder; // stand-in: for the host, builds the named level
        public static void OpenURL(string url) { openedURLs.Add(url); }
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static readonly IFormatProvider inv = System.Globalization.CultureInfo.InvariantCulture;
        /// <summary>
        /// Values live only in memory for this process and are never saved, unlike Unity. Floats
        /// and ints are parsed from the stored string with the invariant culture, so a stored value
        /// that does not parse throws FormatException.
        /// </summary>
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out string v) ? float.Parse(v, inv) : defaultValue;
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out string v) ? int.Parse(v, inv) : defaultValue;
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    // The request is made at once, so it is done when the constructor returns.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string error;
        public byte[] bytes = new byte[0];

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using var response = client.Send(request);
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.GetBaseException().Message; }
        }

        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public bool isDone => true;
        public float progress => 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    // stand-in: for the host. The frame loop that Unity runs: the host calls Step once a frame.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static string pendingLevel;
        internal static int frame;
        static readonly List<(MonoBehaviour owner, Stack<IEnumerator> stack, float until)> routines = new List<(MonoBehaviour, Stack<IEnumerator>, float)>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        public static readonly List<Exception> errors = new List<Exception>();

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        // Clears the scene and the clock, for a new run.
        public static void Reset()
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear();
            destroyQueue.Clear();
            routines.Clear();
            touching.Clear();
            errors.Clear();
            pendingLevel = null;
            Time.time = 0;
            GUI.drawn.Clear();
        }

        // Takes a prefab out of the scene: it is only copied.
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform) Prefab(child.gameObject);
            return go;
        }

        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            frame++;
            Time.time += dt;
            foreach (var c in Live(false)) if (!c.awoken) { c.awoken = true; Call(c, "Awake", null); }
            foreach (var c in Live(true)) if (!c.started) { c.started = true; Call(c, "Start", null); }
            foreach (var c in Live(true)) if (c.started) Call(c, "Update", null);
            RunCoroutines();
            foreach (var a in objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Animation>().ToArray()))
                if (a.enabled) a.Advance(dt);
            foreach (var c in Live(true)) if (c.started) Call(c, "LateUpdate", null);
            GUI.drawn.Clear();
            // OnGUI runs once a frame for each enabled behaviour, whereas Unity calls it for each
            // GUI event, often several times a frame.
            foreach (var c in Live(true)) { GUI.matrix = Matrix4x4.identity; Call(c, "OnGUI", null); }
            GUI.click = null;
            Input.anyKeyDown = false;
            Triggers();
            foreach (var o in destroyQueue.ToArray()) Remove(o);
            destroyQueue.Clear();
            if (pendingLevel == null) return;
            string level = pendingLevel;
            pendingLevel = null;
            Application.loadedLevelName = level;
            foreach (var o in objects.ToArray()) Remove(o);
            routines.Clear();
            touching.Clear();
            Application.sceneBuilder?.Invoke(level);
        }

        static List<MonoBehaviour> Live(bool enabledOnly) => objects.ToArray().Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(c => !c.destroyed && (!enabledOnly || c.enabled)).ToList();

        // Calls a message method by name, private ones too; a missing method is no error.
        internal static object Call(Component c, string name, object arg)
        {
            if (c.destroyed || c.gameObject.destroyed) return null;
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[key] = m;
            }
            if (m == null) return null;
            try
            {
                var ps = m.GetParameters();
                object result = m.Invoke(c, ps.Length == 0 ? null : new[] { arg == null || ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType) });
                if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Debug.Log(e.InnerException);
                return null;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            var r = Resume((owner, stack, 0f));
            if (r.stack.Count > 0) routines.Add(r);
        }

        static (MonoBehaviour owner, Stack<IEnumerator> stack, float until) Resume((MonoBehaviour owner, Stack<IEnumerator> stack, float until) r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { errors.Add(e); Debug.Log(e); r.stack.Clear(); break; }
                if (!more) { r.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.until = top.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
                break;
            }
            return r;
        }

        static void RunCoroutines()
        {
            foreach (var r in routines.ToArray())
            {
                routines.Remove(r);
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) continue;
                var next = Time.time >= r.until ? Resume(r) : r;
                if (next.stack.Count > 0) routines.Add(next);
            }
        }

        // Sends OnTriggerEnter to both objects on the first frame that a trigger's box overlaps another box.
        static void Triggers()
        {
            var all = Physics.World(true);
            var now = new HashSet<(Collider, Collider)>();
            foreach (var (t, tb) in all.Where(x => x.c.isTrigger))
                foreach (var (c, cb) in all)
                {
                    if (c.gameObject == t.gameObject || c.isTrigger && c.id < t.id || !tb.Intersects(cb)) continue;
                    now.Add((t, c));
                    if (touching.Contains((t, c))) continue;
                    t.gameObject.SendMessage("OnTriggerEnter", c);
                    c.gameObject.SendMessage("OnTriggerEnter", t);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>
        /// No OnDestroy is sent, unlike Unity.
        /// </summary>
        static void Remove(Object o)
        {
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform) Remove(child.gameObject);
                go.transform.SetParentRaw(null);
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        // Instantiate: copies the hierarchy and its components' fields; references into the copied
        // hierarchy point at the copies, arrays and lists are copied.
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            foreach (var pair in map.ToArray())
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                // Every instance field below Component is copied, private and non-serialized ones
                // included, whereas Unity's Instantiate copies only serialized fields.
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, CopyValue(f.GetValue(from), map));
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in map.Values.OfType<MonoBehaviour>()) { c.awoken = true; Call(c, "Awake", null); }
            return copy;
        }

        static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            var to = new GameObject(from.name) { tag = from.tag, isStatic = from.isStatic, activeSelf = from.activeSelf };
            map[from] = to;
            map[from.transform] = to.transform;
            to.transform.localPos = from.transform.localPos;
            to.transform.localRot = from.transform.localRot;
            to.transform.scale = from.transform.scale;
            to.transform.SetParentRaw(parent);
            foreach (var c in from.components.Where(c => !(c is Transform))) map[c] = to.AddComponent(c.GetType());
            foreach (Transform child in from.transform) CopyTree(child.gameObject, to.transform, map);
            return to;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case System.Array a:
                    var array = (System.Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) copy.Add(CopyValue(e, map));
                    return copy;
                case AnimationState s:
                    return new AnimationState { clip = s.clip, name = s.name, speed = s.speed, time = s.time, enabled = s.enabled };
                default: return v;
            }
        }
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
    }

    public enum TextAnchor { UpperLeft, UpperCenter }

    // Every control records what it draws; a click the host places on the screen is answered by the
    // control under it, through GUI.matrix.
    public static class GUI
    {
        public struct Control { public string kind, text; public Rect rect; } // stand-in: for the host
        public static readonly List<Control> drawn = new List<Control>(); // stand-in: for the host
        public static Vector2? click; // stand-in: for the host, a screen point clicked this frame
        static readonly GUISkin defaultSkin = new GUISkin();
        static GUISkin current = defaultSkin;
        static Vector3 clicked;

        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;
        public static GUISkin skin { get => current; set => current = value ?? defaultSkin; }

        static bool Draw(string kind, string text, Rect rect, bool answers = true)
        {
            drawn.Add(new Control { kind = kind, text = text, rect = rect });
            if (click == null || !answers) return false;
            Vector3 p = matrix.InversePoint(new Vector3(click.Value.x, click.Value.y, 0));
            if (!rect.Contains(p)) return false;
            click = null;
            clicked = p;
            return true;
        }

        public static void Label(Rect position, string text) { Draw("Label", text, position, false); }
        /// <summary>
        /// The style is ignored: only the text and rectangle are recorded.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", text, position, false); }
        public static void Label(Rect position, Texture image) { Draw("Label", image?.name, position, false); }
        public static void Box(Rect position, Texture image) { Draw("Box", image?.name, position, false); }
        public static bool Button(Rect position, string text) => Draw("Button", text, position);
        public static bool Toggle(Rect position, bool value, string text) => Draw("Toggle", (value ? "[x] " : "[ ] ") + text, position) ? !value : value;

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            string text = string.Join(" ", texts.Select((t, i) => i == selected ? "(" + t + ")" : t));
            if (!Draw("SelectionGrid", text, position)) return selected;
            int rows = (texts.Length + xCount - 1) / xCount;
            int col = (int)((clicked.x - position.x) / (position.width / xCount));
            int row = (int)((clicked.y - position.y) / (position.height / rows));
            return Math.Min(row * xCount + col, texts.Length - 1);
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (!Draw("Slider", value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), position)) return value;
            return leftValue + (clicked.x - position.x) / position.width * (rightValue - leftValue);
        }
    }
}
