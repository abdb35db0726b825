// Stand-in for the Unity engine's object model and player loop (UnityEngine.Object, GameObject,
// Component, Behaviour, Transform, MonoBehaviour, Time). It is not Unity: it holds only what the
// project's scripts and the example's host part call, so that the scripts run outside the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            PlayerLoop.destroyed.Add(obj);
        }

        /// <summary>
        /// Copies the hierarchy and its components' serialized fields: primitives, strings, structs,
        /// engine objects (remapped to the copy when they lie inside it) and arrays of those. Other
        /// reference fields keep their initializers. The copy is active.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    // Only public fields are copied in this stub, while Unity also copies private
                    // fields marked SerializeField.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        if (Serialized(field.FieldType))
                        {
                            field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), map));
                        }
                    }
                }
            }
            // The copy is always made active here, while Unity gives a clone its original's active
            // state, so an inactive prefab gives an inactive clone there.
            copy.transform.SetParent(parent, false);
            copy.SetActive(true);
            return copy;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return PlayerLoop.objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray<Object>();
        }

        private static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            copy.activeSelf = false;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in original.transform)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
                childCopy.activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }

        private static bool Serialized(Type type)
        {
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) ||
                   (type.IsArray && Serialized(type.GetElementType()));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = (Transform)Attach(new Transform());
            PlayerLoop.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy =>
            activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal string path => transform.parent == null ? name : transform.parent.gameObject.path + "/" + name;

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            PlayerLoop.Refresh(this, was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = (T)Attach(new T());
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                PlayerLoop.Enable(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>The first active object whose path ends with the given path.</summary>
        public static GameObject Find(string name)
        {
            return PlayerLoop.objects.FirstOrDefault(g => g.activeInHierarchy && ("/" + g.path).EndsWith("/" + name));
        }

        internal Component Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public T GetComponent<T>() where T : class
        {
            return owner.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This stub uses a plain field, so setting it sends no OnEnable or OnDisable, unlike
        /// Unity's enabled property, which does.
        /// </summary>
        public bool enabled = true;
    }

    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        /// <summary>World position: the parent's world position plus the local one.</summary>
        public Vector3 position
        {
            // The parents' rotation and scale are left out here, and eulerAngles moves nothing,
            // while Unity's position goes through the full parent transform.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Setting the parent keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public void SetParent(Transform value, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
            PlayerLoop.Refresh(gameObject, was);
        }

        /// <summary>Finds a descendant by a path of names; inactive children are found too.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.gameObject.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private sealed class Routine
        {
            public string name;
            public IEnumerator body;
            public long frame;
            public long at;
        }

        private sealed class Call
        {
            public string name;
            public long at;
            public long rate;
        }

        internal bool awake, started, live;
        private readonly List<Routine> routines = new List<Routine>();
        private readonly List<Call> calls = new List<Call>();

        /// <summary>Runs at once up to the first yield; `yield return 0/null` waits a frame.</summary>
        public void StartCoroutine(string methodName)
        {
            // This stub returns nothing, while Unity's StartCoroutine returns a Coroutine.
            Begin((IEnumerator)Method(methodName).Invoke(this, null), methodName);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Begin(routine, null);
        }

        public void StopCoroutine(string methodName)
        {
            routines.RemoveAll(r => r.name == methodName);
        }

        public void Invoke(string methodName, float time)
        {
            calls.Add(new Call { name = methodName, at = PlayerLoop.frame + PlayerLoop.Frames(time), rate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            calls.Add(new Call { name = methodName, at = PlayerLoop.frame + PlayerLoop.Frames(time), rate = PlayerLoop.Frames(repeatRate) });
        }

        public void CancelInvoke()
        {
            calls.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            calls.RemoveAll(c => c.name == methodName);
        }

        internal void Message(string name)
        {
            Method(name)?.Invoke(this, null);
        }

        internal void StopRoutines()
        {
            routines.Clear();
        }

        internal void RunCalls()
        {
            foreach (Call call in calls.ToArray())
            {
                if (calls.Contains(call) && call.at <= PlayerLoop.frame)
                {
                    if (call.rate < 0)
                    {
                        calls.Remove(call);
                    }
                    call.at += call.rate;
                    Message(call.name);
                }
            }
        }

        internal void RunRoutines()
        {
            foreach (Routine routine in routines.ToArray())
            {
                if (routines.Contains(routine) && routine.frame < PlayerLoop.frame && routine.at <= PlayerLoop.frame)
                {
                    Advance(routine);
                }
            }
        }

        private void Begin(IEnumerator body, string name)
        {
            var routine = new Routine { name = name, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        private void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = PlayerLoop.frame;
            routine.at = routine.body.Current is WaitForSeconds wait ? PlayerLoop.frame + PlayerLoop.Frames(wait.seconds) : 0;
        }

        private MethodInfo Method(string name)
        {
            return GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, Type.EmptyTypes, null);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// The player loop that the host steps: frames of a fixed deltaTime (30 frames a second, a usual
    /// mobile frame rate); the clock counts frames, so whole seconds are exact. Each frame runs Start
    /// for new behaviours, then Update, due invokes, waiting coroutines and the destroys of the frame.
    /// </summary>
    public static class PlayerLoop
    {
        public const int FramesPerSecond = 30;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        internal static long frame;

        public static void Reset()
        {
            objects.Clear();
            destroyed.Clear();
            frame = 0;
            Time.deltaTime = 0;
            Screen.width = 640;
            Screen.height = 1136;
            Camera.main = null;
            Resources.assets.Clear();
        }

        public static void Run(float seconds)
        {
            for (long end = frame + Frames(seconds); frame < end;)
            {
                Step();
            }
        }

        public static void Step()
        {
            frame++;
            Time.deltaTime = 1f / FramesPerSecond;
            List<MonoBehaviour> behaviours = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => b.live && b.enabled && !b.started))
            {
                b.started = true;
                b.Message("Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.live && b.enabled && b.started))
            {
                b.Message("Update");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => !b.gameObject.destroyed))
            {
                b.RunCalls();
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.live))
            {
                b.RunRoutines();
            }
            foreach (Object obj in destroyed.ToArray())
            {
                destroyed.Remove(obj);
                if (obj is GameObject go && !go.destroyed)
                {
                    go.transform.SetParent(null, true);
                    go.SetActive(false);
                    foreach (GameObject g in Tree(go))
                    {
                        g.destroyed = true;
                        objects.Remove(g);
                    }
                }
                else if (obj is Component component)
                {
                    if (component is MonoBehaviour b)
                    {
                        Disable(b);
                    }
                    component.gameObject.components.Remove(component);
                }
            }
        }

        internal static long Frames(float seconds)
        {
            return (long)Math.Ceiling((decimal)seconds * FramesPerSecond);
        }

        internal static void Refresh(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now == was)
            {
                return;
            }
            foreach (GameObject g in Tree(go))
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (now && g.activeInHierarchy)
                    {
                        Enable(b);
                    }
                    else if (!now)
                    {
                        Disable(b);
                    }
                }
            }
        }

        /// <summary>Awake the first time the object is active, then OnEnable, as in Unity.</summary>
        internal static void Enable(MonoBehaviour b)
        {
            if (b.live)
            {
                return;
            }
            b.live = true;
            if (!b.awake)
            {
                b.awake = true;
                b.Message("Awake");
            }
            if (b.enabled)
            {
                b.Message("OnEnable");
            }
        }

        /// <summary>Coroutines stop when the object is deactivated; invokes go on.</summary>
        private static void Disable(MonoBehaviour b)
        {
            // No OnDisable is sent here, and a destroyed object gets no OnDestroy, unlike Unity,
            // which sends both.
            b.live = false;
            b.StopRoutines();
        }

        private static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
            {
                foreach (GameObject g in Tree(child.gameObject))
                {
                    yield return g;
                }
            }
        }
    }
}
