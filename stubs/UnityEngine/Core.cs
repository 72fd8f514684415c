// Stand-in for the Unity engine (UnityEngine), which cannot run here: objects, components, the
// life cycle Unity gives scripts on simulated time, and the Driver that plays Unity's part.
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

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            // Unity copies every component and child of the original; this copy gets only the name
            // with (Clone), the tag, the active state, the position and the rotation.
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, activeSelf = source.activeSelf };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj, float t)
        {
            // Unlike Unity, only a GameObject is accepted. Drop removes just that object from the
            // list, leaving its children in Driver.Objects, and sends no OnDestroy.
            Driver.After(t, () => Driver.Drop((GameObject)obj));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Driver.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                Driver.Refresh(this);
            }
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Driver.Refresh(this);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string value)
        {
            return gameObject.tag == value;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            IEnumerable<T> found = gameObject.components.OfType<T>();
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    found = found.Concat(transform.GetChild(i).GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain world position: unlike Unity, moving a parent leaves its children where they
        /// are.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                Driver.Refresh(gameObject);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
            float pitch = (float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
            rotation = Quaternion.Euler(new Vector3(pitch, yaw, 0));
        }

        public void Rotate(float x, float y, float z)
        {
            // Unity multiplies quaternions in local space; here Euler angles are added, which can
            // differ when several axes are involved.
            rotation = Quaternion.Euler(rotation.eulerAngles + new Vector3(x, y, z));
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Driver.Start(this, routine);
        }

        public void StartCoroutine(string methodName)
        {
            Driver.Start(this, (IEnumerator)Driver.Call(this, methodName), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Driver.Stop(this, methodName);
        }

        public void Invoke(string methodName, float time)
        {
            Driver.After(time, () => Driver.Call(this, methodName));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;

        public static float time
        {
            get { return (float)Driver.now; }
        }
    }

    /// <summary>
    /// Not a Unity name: the calls with which a program or test plays Unity's part.
    /// </summary>
    public static class Driver
    {
        public const float FrameStep = 1f / 60;
        const double Early = 1e-4;
        public static readonly List<string> Gui = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static string clicked, sceneToLoad;
        internal static double now;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static bool building;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
            public bool stopped;
            public string name;
        }

        class Timer
        {
            public double due;
            public Action action;
        }

        public static void Register(string scene, Action build)
        {
            builders[scene] = build;
        }

        /// <summary>
        /// Drops every object of the scene, builds the named one, then wakes it as Unity would.
        /// </summary>
        public static void Load(string scene)
        {
            sceneToLoad = null;
            foreach (GameObject obj in objects.ToArray())
            {
                Drop(obj);
            }
            routines.Clear();
            timers.Clear();
            touching.Clear();
            building = true;
            builders[scene]();
            building = false;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToArray())
            {
                Refresh(root);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameStep); i++)
            {
                Frame();
            }
        }

        public static void Hold(KeyCode key)
        {
            keys.Add(key);
        }

        public static void Release(KeyCode key)
        {
            keys.Remove(key);
        }

        /// <summary>
        /// Clicks the GUILayout button of that text in the next frame's OnGUI.
        /// </summary>
        public static void Click(string text)
        {
            clicked = text;
        }

        public static IEnumerable<GameObject> Objects
        {
            get { return objects; }
        }

        public static GameObject Find(string name)
        {
            return objects.FirstOrDefault(o => o.name == name);
        }

        public static T Find<T>() where T : class
        {
            return objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        internal static void Drop(GameObject obj)
        {
            obj.activeSelf = false;
            Refresh(obj);
            objects.Remove(obj);
        }

        internal static void After(float seconds, Action action)
        {
            timers.Add(new Timer { due = now + seconds, action = action });
        }

        /// <summary>
        /// Sends Awake, OnEnable and OnDisable to the scripts of obj and its children whose
        /// activeInHierarchy has changed.
        /// </summary>
        internal static void Refresh(GameObject obj)
        {
            if (building)
            {
                return;
            }
            bool active = obj.activeInHierarchy;
            foreach (MonoBehaviour script in obj.components.OfType<MonoBehaviour>().ToArray())
            {
                if (active && !script.live)
                {
                    script.live = true;
                    if (!script.awoken)
                    {
                        script.awoken = true;
                        Call(script, "Awake");
                    }
                    Call(script, "OnEnable");
                }
                else if (!active && script.live)
                {
                    script.live = false;
                    Stop(script);
                    Call(script, "OnDisable");
                }
            }
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Refresh(obj.transform.GetChild(i).gameObject);
            }
        }

        internal static object Call(object target, string method, params object[] args)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Start(MonoBehaviour owner, IEnumerator body, string name = null)
        {
            Routine routine = new Routine { owner = owner, body = body, name = name };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>
        /// Stops the owner's coroutines started under name, or all of them when name is null.
        /// </summary>
        internal static void Stop(MonoBehaviour owner, string name = null)
        {
            foreach (Routine routine in routines.Where(r => r.owner == owner && (name == null || r.name == name)))
            {
                routine.stopped = true;
            }
            routines.RemoveAll(r => r.stopped);
        }

        static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routine.stopped = true;
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.frame = frame;
            routine.until = now + (wait == null ? 0 : wait.seconds);
        }

        static void Frame()
        {
            frame++;
            // Every frame here is exactly FrameStep long before scaling; in Unity, deltaTime
            // follows the real frame time.
            Time.deltaTime = FrameStep * Time.timeScale;
            now += Time.deltaTime;
            Triggers();
            foreach (MonoBehaviour script in Live().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            Each("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.stopped && routine.frame < frame && now >= routine.until - Early)
                {
                    Step(routine);
                }
            }
            foreach (Timer timer in timers.ToArray())
            {
                if (now >= timer.due - Early && timers.Remove(timer))
                {
                    timer.action();
                }
            }
            Each("LateUpdate");
            Gui.Clear();
            // OnGUI runs once per frame here; Unity calls it once per GUI event, several times a
            // frame.
            Each("OnGUI");
            clicked = null;
            if (sceneToLoad != null)
            {
                Load(sceneToLoad);
            }
        }

        static MonoBehaviour[] Live()
        {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(s => s.live && s.enabled).ToArray();
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour script in Live())
            {
                if (script.live && script.started)
                {
                    Call(script, method);
                }
            }
        }

        /// <summary>
        /// Sends OnTriggerEnter to both objects in the frame where a trigger first overlaps.
        /// </summary>
        static void Triggers()
        {
            Collider[] colliders = Physics.Active();
            foreach (Collider a in colliders)
            {
                foreach (Collider b in colliders)
                {
                    // Unlike Unity, no Rigidbody is needed for a trigger event, and only
                    // OnTriggerEnter is sent, never OnTriggerStay or OnTriggerExit.
                    if (a == b || !(a.isTrigger || b.isTrigger))
                    {
                        continue;
                    }
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)))
                    {
                        foreach (MonoBehaviour script in a.gameObject.components.OfType<MonoBehaviour>().ToArray())
                        {
                            Call(script, "OnTriggerEnter", b);
                        }
                    }
                }
            }
        }
    }
}
