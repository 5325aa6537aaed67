// Plain stand-in for the Unity engine: the host's side. It holds the scene's objects, loads the
// scenes that the host registers, runs the frame loop at 60 frames a second with triggers between
// the physics step and Update, and prints what the stand-ins report.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation
        {
            public MonoBehaviour behaviour;
            public string method;
            public float time;
            public float repeatRate;
        }

        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static int deferAwake;
        internal static string pendingScene;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly HashSet<Tuple<BoxCollider, BoxCollider>> touching = new HashSet<Tuple<BoxCollider, BoxCollider>>();

        /// <summary>
        /// Where printed lines go; they are also kept in Printed.
        /// </summary>
        public static TextWriter Out = Console.Out;
        public static readonly List<string> Printed = new List<string>();
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Raised by Reset so that the libraries' own static state starts anew too.
        /// </summary>
        public static event Action Resetting;

        public static IEnumerable<GameObject> Objects
        {
            get { return objects.ToArray(); }
        }

        public static void Print(string line)
        {
            Printed.Add(line);
            Out.WriteLine(line);
        }

        /// <summary>
        /// Forgets every object, scene, asset, input and timer, as a new start of the program.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Object.DestroyImmediate(go);
                }
            }
            invokes.Clear();
            touching.Clear();
            scenes.Clear();
            assets.Clear();
            Printed.Clear();
            pendingScene = null;
            QuitRequested = false;
            Time.time = 0;
            Time.frameCount = 0;
            Input.acceleration = Vector3.zero;
            Input.keysDown.Clear();
            Random.Reset();
            PlayerPrefs.Reload();
            if (Resetting != null)
            {
                Resetting();
            }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Makes the object an asset that Resources.Load returns: it leaves the scene, is not
        /// found, woken or updated, until instantiated.
        /// </summary>
        public static void RegisterAsset(string path, GameObject asset)
        {
            foreach (GameObject go in asset.Tree())
            {
                objects.Remove(go);
                foreach (Component component in go.components)
                {
                    behaviours.Remove(component as MonoBehaviour);
                }
            }
            assets[path] = asset;
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes it.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.kept)
                {
                    Object.DestroyImmediate(go);
                }
            }
            Print("[scene] " + name);
            deferAwake++;
            scenes[name]();
            deferAwake--;
            AwakeActive();
        }

        public static void KeyDown(KeyCode key)
        {
            Input.keysDown.Add(key);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !QuitRequested; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            // Time advances by a fixed sixtieth of a second each frame, whereas Unity advances it
            // by the measured length of the frame.
            Time.time += FrameTime;
            MonoBehaviour[] frame = behaviours.ToArray();
            foreach (MonoBehaviour behaviour in frame)
            {
                if (Runs(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it on its own fixed
            // step, which can be zero or several times in one frame.
            Step(frame, "FixedUpdate");
            CheckTriggers();
            Step(frame, "Update");
            foreach (Invocation invocation in invokes.ToArray())
            {
                if (invocation.behaviour.destroyed)
                {
                    invokes.Remove(invocation);
                }
                else if (invocation.time <= Time.time)
                {
                    Call(invocation.behaviour, invocation.method);
                    invocation.time += invocation.repeatRate;
                    if (invocation.repeatRate <= 0)
                    {
                        invokes.Remove(invocation);
                    }
                }
            }
            Input.keysDown.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
                AsyncOperation.Finish();
            }
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static void Step(MonoBehaviour[] frame, string message)
        {
            foreach (MonoBehaviour behaviour in frame)
            {
                if (Runs(behaviour) && behaviour.started)
                {
                    Call(behaviour, message);
                }
            }
        }

        internal static void AwakeActive()
        {
            if (deferAwake > 0)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
        }

        internal static void Call(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), message);
            // Only parameterless methods are called, and a Start that returns IEnumerator is
            // invoked but its enumerator is dropped, where Unity would run it as a coroutine.
            if (method != null && method.GetParameters().Length == 0)
            {
                method.Invoke(behaviour, null);
            }
        }

        /// <summary>
        /// A method by name, private ones and those of base classes too.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method.Name == name && method.GetParameters().Length <= 1)
                        {
                            found = method;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>
        /// OnTriggerEnter on both sides when two active boxes, one at least a trigger, begin to
        /// overlap.
        /// </summary>
        static void CheckTriggers()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject go in objects)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box != null && box.enabled && go.activeInHierarchy)
                {
                    boxes.Add(box);
                }
            }
            HashSet<Tuple<BoxCollider, BoxCollider>> now = new HashSet<Tuple<BoxCollider, BoxCollider>>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // Unlike Unity, neither side needs a Rigidbody, only the first BoxCollider of
                    // each object counts, and OnTriggerStay and OnTriggerExit are never sent.
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].bounds.Intersects(boxes[j].bounds))
                    {
                        Tuple<BoxCollider, BoxCollider> pair = Tuple.Create(boxes[i], boxes[j]);
                        now.Add(pair);
                        if (!touching.Contains(pair))
                        {
                            boxes[i].gameObject.SendMessage("OnTriggerEnter", boxes[j]);
                            boxes[j].gameObject.SendMessage("OnTriggerEnter", boxes[i]);
                        }
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
