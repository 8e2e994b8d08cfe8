// Stand-in for the Unity engine's object model and life cycle (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, coroutines, Time, Application, Resources, PlayerPrefs): only what
// the game and its host call, doing plain real work in one scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public class Object
    {
        static int nextId;
        [NonSerialized] internal int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool x = Alive(a), y = Alive(b);
            return x && y ? ReferenceEquals(a, b) : x == y;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Instantiate(original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool isAsset;
        [NonSerialized] bool active = true;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// No range check in this stub, unlike Unity, which accepts only layers 0 to 31.
        /// </summary>
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            transform = (Transform)Engine.Attach(this, typeof(Transform));
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// This stub sends no `OnEnable` or `OnDisable` messages here, unlike Unity, which sends
        /// them when an object is activated or deactivated.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy && !Engine.building) Engine.AwakePending();
        }

        public Component AddComponent(Type type) => Engine.AddComponent(this, type);
        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
        public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type).FirstOrDefault();
        public Component[] GetComponentsInChildren(Type type)
        {
            var found = new List<Component>();
            Collect(this, type, found);
            return found.ToArray();
        }
        static void Collect(GameObject g, Type type, List<Component> found)
        {
            if (!g.activeInHierarchy) return;
            found.AddRange(g.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
            foreach (Transform child in g.transform) Collect(child.gameObject, type, found);
        }

        public Animation animation => GetComponent<Animation>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Light light => GetComponent<Light>();
        public Camera camera => GetComponent<Camera>();
        public AudioSource audio => GetComponent<AudioSource>();
        public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

        /// <summary>
        /// The whole name is compared in this stub, so a path such as `"A/B"` never matches, unlike
        /// Unity's `Find`, which walks such a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }

        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
        public Component GetComponent(string type) => owner.GetComponent(type);
        public Component GetComponentInChildren(Type type) => owner.GetComponentInChildren(type);
        public Component[] GetComponentsInChildren(Type type) => owner.GetComponentsInChildren(type);

        public Animation animation => owner.animation;
        public Rigidbody rigidbody => owner.rigidbody;
        public Renderer renderer => owner.renderer;
        public AudioSource audio => owner.audio;
        public ParticleEmitter particleEmitter => owner.particleEmitter;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so turning it on or off sends no `OnEnable` or `OnDisable`,
        /// unlike Unity's property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) =>
            Engine.StartCoroutine(this, (IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null));
        public static void print(object message) => Engine.Print(message == null ? "Null" : message.ToString());
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public sealed class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                SetParentOnly(value);
                position = p;
                rotation = r;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            }
        }
        internal void SetParentOnly(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Translate(Vector3 translation) => position += TransformDirection(translation);
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
        public static void LoadLevel(string name)
        {
            // An unknown name does nothing in this stub, unlike Unity, which logs an error that
            // the level is not in the build settings.
            foreach (var l in Engine.levels) if (l.Value.Item1 == name) Engine.pendingLevel = l.Key;
        }
        public static void Quit() => Engine.quit = true;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.assets.TryGetValue(path, out Object o) ? o : null;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static void Open(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string v = Uri.UnescapeDataString(p[2]);
                values[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                    : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }
        static void Write()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t"
                + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
                + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { values.Remove(key); Write(); }
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        /// <summary>
        /// Each set writes the whole file at once in this stub, unlike Unity, which writes
        /// preferences to disk on quit or on `PlayerPrefs.Save`.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value; Write(); }
        public static void SetFloat(string key, float value) { values[key] = value; Write(); }
        public static void SetString(string key, string value) { values[key] = value ?? ""; Write(); }
    }

    /// The scene, the assets and the frame loop that the player runs.
    internal static class Engine
    {
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly SortedDictionary<int, Tuple<string, Action>> levels = new SortedDictionary<int, Tuple<string, Action>>();
        internal static int? pendingLevel;
        internal static bool quit, building, buildingAsset;
        internal static TextWriter Out = Console.Out;
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Tuple<Object, float>> doomed = new List<Tuple<Object, float>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

        internal static void Print(string line) => Out.WriteLine(line);

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            string where = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
            Print("exception " + e.GetType().Name + ": " + e.Message + " " + where);
        }

        internal static void Register(GameObject g)
        {
            if (buildingAsset) g.isAsset = true;
            else Scene.Add(g);
        }

        internal static Component Attach(GameObject g, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = g;
            g.components.Add(c);
            if (c is MonoBehaviour) FillInspectorValues(c);
            return c;
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            Component c = Attach(g, type);
            if (c is MonoBehaviour m && !g.isAsset)
            {
                pendingAwake.Add(m);
                if (!building) AwakePending();
            }
            return c;
        }

        /// Unity's serializer never leaves these public fields null in a scene.
        static void FillInspectorValues(object c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (IsSerializableClass(ft)) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System") && t != typeof(string);

        internal static void AwakePending()
        {
            while (true)
            {
                MonoBehaviour m = pendingAwake.FirstOrDefault(b => !b.destroyed && b.gameObject.activeInHierarchy);
                if (m == null) break;
                pendingAwake.Remove(m);
                m.awoken = true;
                Send(m, "Awake");
            }
            pendingAwake.RemoveAll(b => b.destroyed);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[key] = m;
        }

        /// Calls a message on one script; what it throws is printed and the frame goes on.
        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message);
            if (m == null) return null;
            try { return m.Invoke(b, args.Take(m.GetParameters().Length).ToArray()); }
            catch (Exception e) { Report(e); return null; }
        }

        internal static void SendToObject(GameObject g, string message, params object[] args)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) Send(b, message, args);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { Report(e); c.done = true; return; }
            c.wait = c.routine.Current;
            c.frame = Time.frameCount;
            if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                bool ready = c.wait is WaitForEndOfFrame ? endOfFrame
                    : endOfFrame ? false
                    : c.wait is WaitForSeconds ? Time.time >= c.until - 1e-4f
                    : c.wait is Coroutine inner ? inner.done
                    : Time.frameCount > c.frame;
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object obj, float t)
        {
            // A Transform is silently ignored in this stub, unlike Unity, which refuses it and
            // logs an error.
            if (Object.Alive(obj) && !(obj is Transform)) doomed.Add(Tuple.Create(obj, Time.time + t));
        }

        /// <summary>
        /// No `OnDestroy` message is sent in this stub, unlike Unity, which sends it to each script
        /// of a destroyed object.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform) DestroyNow(child.gameObject);
                foreach (Component c in g.components) c.destroyed = true;
                g.transform.SetParentOnly(null);
                Scene.Remove(g);
            }
            else if (obj is Component c) c.owner.components.Remove(c);
            obj.destroyed = true;
        }

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<Tuple<Component, Component>>();
            bool wasBuilding = building;
            building = true;
            GameObject clone = CloneObject(source, null, map, pairs);
            foreach (var p in pairs) CopyFields(p.Item1, p.Item2, map);
            clone.name = source.name + "(Clone)";
            clone.transform.localScale = source.transform.lossyScale;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            building = wasBuilding;
            if (!building) AwakePending();
            return map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Tuple<Component, Component>> pairs)
        {
            var g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) g.SetActive(false);
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.SetParentOnly(parent);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component copy = Attach(g, c.GetType());
                if (copy is MonoBehaviour m) pendingAwake.Add(m);
                map[c] = copy;
                pairs.Add(Tuple.Create(c, copy));
            }
            foreach (Transform child in source.transform) CloneObject(child.gameObject, g.transform, map, pairs);
            return g;
        }

        /// Copies what Unity serializes: for scripts their public fields, for the
        /// engine's own components all their settings.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic) continue;
                    if (!engine && !Serialized(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool Serialized(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsSerializableClass(t)
            || (t.IsArray && Serialized(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]));

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(CopyValue(e, map));
                return copy;
            }
            if (IsSerializableClass(v.GetType()))
            {
                object copy = Activator.CreateInstance(v.GetType());
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }

        internal static IEnumerable<T> All<T>() where T : Component =>
            Scene.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>().ToList()).Where(c => !c.destroyed);

        static IEnumerable<MonoBehaviour> Running() =>
            All<MonoBehaviour>().Where(b => b.enabled && b.started && !b.destroyed && b.gameObject.activeInHierarchy);

        internal static void LoadLevel(int index)
        {
            foreach (GameObject g in Scene.ToList()) DestroyNow(g);
            coroutines.Clear();
            doomed.Clear();
            pendingAwake.Clear();
            Physics.ResetContacts();
            Application.loadedLevel = index;
            Application.loadedLevelName = levels[index].Item1;
            building = true;
            try { levels[index].Item2(); }
            finally { building = false; }
            AwakePending();
        }

        internal static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts a fixed 0.02 seconds times the time scale in this stub, unlike
            // Unity, which measures each frame's real duration.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Animation a in All<Animation>()) a.Begin();
            foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => b.enabled && b.awoken && !b.started))
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                if (Send(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
            }
            foreach (MonoBehaviour b in Running()) if (b.enabled && !b.destroyed) Send(b, "Update");
            RunCoroutines(false);
            foreach (NavMeshAgent a in All<NavMeshAgent>()) a.Move();
            foreach (Animation a in All<Animation>()) a.Advance();
            ParticleEmitter.Fly(All<ParticleEmitter>().ToList(), Time.deltaTime);
            Physics.CheckTriggers();
            foreach (MonoBehaviour b in Running()) if (b.enabled && !b.destroyed) Send(b, "LateUpdate");
            GUI.BeginFrame();
            foreach (MonoBehaviour b in Running()) if (b.enabled && !b.destroyed) Send(b, "OnGUI");
            RunCoroutines(true);
            foreach (var d in doomed.ToList()) if (d.Item2 <= Time.time + 1e-4f) { doomed.Remove(d); DestroyNow(d.Item1); }
            doomed.RemoveAll(d => !Object.Alive(d.Item1));
            if (pendingLevel is int level)
            {
                pendingLevel = null;
                LoadLevel(level);
            }
        }
    }
}
