// Stand-in for the Unity engine: objects, components, transforms and the frame loop, with only the
// members that the game's scripts call, doing what Unity does with them. Engine is stand-in only:
// it runs frames, feeds input and resets everything for a test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

        public static GameObject Instantiate(GameObject original)
        {
            // The copy keeps the original's name, where Unity adds "(Clone)" to it.
            GameObject copy = Engine.Copy(original, null);
            Engine.Wake(copy);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (obj != null) Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        // No scene is loaded here, so nothing is ever unloaded.
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            // A RectTransform takes the plain Transform's place, as in Unity.
            if (c is Transform t) components[0] = transform = t;
            else components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>()
        {
            // Inactive children are searched here too, where Unity's call without includeInactive
            // skips components on inactive objects.
            return new[] { GetComponent<T>() }.Concat(transform.children.Select(c => c.gameObject.GetComponentInChildren<T>())).FirstOrDefault(c => c != null);
        }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

        public void SendMessage(string methodName, object value)
        {
            // A name that no script has is skipped in silence, where Unity by default logs an
            // error for a message with no receiver.
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) Engine.Call(m, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        internal Component Clone(GameObject owner)
        {
            // MemberwiseClone copies field values as they are, so a field that points at the
            // original or one of its children still points there, where Unity points such
            // references at their copies.
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            if (c is MonoBehaviour m) m.awoken = m.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // The world position adds the parents' local positions only, where Unity also applies
            // each parent's rotation and scale.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 eulerAngles { get { return localRotation.euler; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        // Keeps the world position, as Unity does by default.
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            position = world;
        }

        /// <summary>
        /// Only direct children are matched, by exact name, where Unity also takes a path such as
        /// "a/b".
        /// </summary>
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs to the first yield at once, then a step each frame.
        public void StartCoroutine(IEnumerator routine) { StartCoroutine(routine, null); }

        public void StartCoroutine(string methodName, object value) { StartCoroutine((IEnumerator)Engine.Call(this, methodName, value), methodName); }

        void StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine.MoveNext()) Engine.routines.Add((this, routine, methodName));
        }

        // As in Unity, this stops only coroutines started by that name.
        public void StopCoroutine(string methodName) { Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }
    }

    /// <summary>
    /// Stand-in only: Unity's player loop, which the start and the tests drive a frame at a time.
    /// </summary>
    public static class Engine
    {
        internal class Pending { public MonoBehaviour owner; public string method; public float due, rate; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour owner, IEnumerator routine, string name)> routines = new List<(MonoBehaviour owner, IEnumerator routine, string name)>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static List<Touch> touches = new List<Touch>();
        internal static List<KeyCode> keys = new List<KeyCode>();

        /// <summary>A touch that begins at this screen point in the next frame.</summary>
        public static void Touch(float x, float y) { touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) }); }

        /// <summary>A key pressed in the next frame.</summary>
        public static void PressKey(KeyCode key) { keys.Add(key); }

        /// <summary>One frame of the given length in seconds, scaled by Time.timeScale.</summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> all = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour m in all.Where(m => !m.started && Live(m)))
            {
                m.started = true;
                Call(m, "Start");
            }
            // Physics steps stand still while time is frozen.
            if (Time.deltaTime > 0) Send(all, "FixedUpdate");
            Send(all, "Update");
            foreach (var r in routines.ToList())
            {
                // One stopped earlier in this frame is not resumed.
                if (routines.Contains(r) && (!r.owner || !r.owner.gameObject.activeInHierarchy || !r.routine.MoveNext())) routines.Remove(r);
            }
            foreach (Pending p in invokes.ToList())
            {
                if (!p.owner) invokes.Remove(p);
                else if (p.due <= Time.time)
                {
                    if (p.rate > 0) p.due += p.rate;
                    else invokes.Remove(p);
                    Call(p.owner, p.method);
                }
            }
            Send(all, "LateUpdate");
            foreach (var d in destroys.Where(d => d.Value <= Time.time).ToList())
            {
                destroys.Remove(d);
                Kill(d.Key);
            }
            touches.Clear();
            keys.Clear();
        }

        /// <summary>Destroys every object and clears time, input and PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) Kill(g);
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            touches.Clear();
            keys.Clear();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Application.quitRequested = false;
            Advertisements.Advertisement.initialized = false;
            Advertisements.Advertisement.result = Advertisements.ShowResult.Finished;
            PlayerPrefs.DeleteAll();
        }

        static bool Live(MonoBehaviour m) { return m && m.enabled && m.gameObject.activeInHierarchy; }

        static void Send(List<MonoBehaviour> all, string message)
        {
            foreach (MonoBehaviour m in all.Where(m => m.started)) if (Live(m)) Call(m, message);
        }

        // Unity calls its messages by name, private ones too.
        internal static object Call(MonoBehaviour m, string method, params object[] args)
        {
            MethodInfo f = m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return f == null ? null : f.Invoke(m, BindingFlags.DoNotWrapExceptions, null, f.GetParameters().Length == 0 ? null : args, null);
        }

        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToList())
            {
                m.awoken = true;
                Call(m, "Awake");
            }
            foreach (Transform t in g.transform.children.ToList()) Wake(t.gameObject);
        }

        internal static GameObject Copy(GameObject o, Transform parent)
        {
            GameObject c = new GameObject(o.name) { tag = o.tag, layer = o.layer, active = o.active };
            c.components = o.components.Select(k => k.Clone(c)).ToList();
            c.transform = (Transform)c.components[0];
            c.transform.children = new List<Transform>();
            c.transform.parentTransform = parent;
            if (parent != null) parent.children.Add(c.transform);
            foreach (Transform t in o.transform.children) Copy(t.gameObject, c.transform);
            return c;
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            GameObject g = o as GameObject;
            // A destroyed component only gets its flag here: it stays in its object's list and
            // GetComponent still finds it, where Unity removes it from the object.
            if (g == null || !objects.Remove(g)) return;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
            }
            foreach (Transform t in g.transform.children.ToList()) Kill(t.gameObject);
        }
    }
}
