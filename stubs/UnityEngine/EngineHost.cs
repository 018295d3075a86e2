// Stand-in for the Unity player loop and scene manager: it keeps the loaded scenes and their
// objects, calls the scripts' lifecycle messages by name (Awake, OnEnable, Start, Update,
// LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit), runs coroutines
// and builds scenes through the builders that the player program registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const string DontDestroyScene = "DontDestroyOnLoad";

        /// <summary>The player's scene builders: each creates a scene's objects and sets their inspector values.</summary>
        public static Dictionary<string, Action> Builders = new Dictionary<string, Action>();

        /// <summary>Exceptions thrown by scripts; like Unity, the player logs them and goes on.</summary>
        public static List<Exception> Errors = new List<Exception>();

        public static bool QuitRequested;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<string> loaded = new List<string>();
        internal static string building;
        internal static string activeScene = DontDestroyScene;
        internal static List<SceneManagement.AsyncOperationLoad> loads = new List<SceneManagement.AsyncOperationLoad>();
        internal static string guiPress;
        static List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Register(GameObject go)
        {
            go.sceneName = building ?? activeScene;
            objects.Add(go);
        }

        internal static bool IsLoaded(string scene) => scene == DontDestroyScene || loaded.Contains(scene);

        internal static bool IsLive(GameObject go) => !go.destroyed && go.activeInHierarchy && IsLoaded(go.Root.sceneName);

        public static IEnumerable<GameObject> ActiveObjects() => objects.Where(IsLive).ToList();

        public static IEnumerable<GameObject> LoadedRoots() =>
            objects.Where(g => g.transform.parent is null && IsLoaded(g.sceneName)).ToList();

        internal static IEnumerable<GameObject> Roots(string scene) =>
            objects.Where(g => g.transform.parent is null && g.sceneName == scene).ToList();

        static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(c => Subtree(c.gameObject)));

        /// <summary>Runs a change of activity or parent and sends OnEnable/OnDisable where it changed.</summary>
        internal static void ChangeActivity(GameObject go, Action change)
        {
            var before = Subtree(go).Where(IsLive).ToHashSet();
            change();
            foreach (GameObject g in Subtree(go).ToList())
            {
                bool now = IsLive(g);
                if (now == before.Contains(g)) continue;
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (now) Enable(b);
                    else Disable(b);
                }
            }
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (b.live || b.destroyed) return;
            b.live = true;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.live && b.enabled) Call(b, "OnEnable");
        }

        static void Disable(MonoBehaviour b)
        {
            if (!b.live) return;
            b.live = false;
            coroutines.RemoveAll(c => c.owner == (object)b);
            if (b.enabled) Call(b, "OnDisable");
        }

        public static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = b.GetType(); method is null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                }
                methods[key] = method;
            }
            if (method is null) return;
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (args[i] is IConvertible && !type.IsInstanceOfType(args[i])) args[i] = Convert.ChangeType(args[i], type);
            }
            try
            {
                object result = method.Invoke(b, args);
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Debug.Log(e.InnerException);
            }
        }

        internal static GameObject Instantiate(GameObject original)
        {
            GameObject clone = Clone(original);
            clone.name = original.name + "(Clone)";
            if (IsLive(clone)) Activate(clone);
            return clone;
        }

        static GameObject Clone(GameObject original)
        {
            var copy = new GameObject(original.name) { active = original.active };
            var from = (RectTransform)original.transform;
            var to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            to.anchoredPosition = from.anchoredPosition;
            foreach (Component c in original.components.Where(c => c is not Transform))
            {
                // Unity's Instantiate copies only serialized fields, and it points references
                // inside the copied hierarchy at the new copies. This shallow copy keeps every
                // field as it was. Fields that pointed at the original's children or components
                // still point at the originals, and only UnityEvents get their own copy.
                var k = (Component)c.ShallowCopy();
                k.gameObject = copy;
                if (k is MonoBehaviour m) m.awoken = m.started = m.live = false;
                for (Type t = k.GetType(); t != null; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(k) is Events.UnityEventBase e) f.SetValue(k, e.Copy());
                    }
                }
                copy.components.Add(k);
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject c = Clone(child.gameObject);
                c.transform.parentTransform = copy.transform;
                copy.transform.children.Add(c.transform);
            }
            return copy;
        }

        /// <summary>Sends Awake and OnEnable through an object and its children, parents first.</summary>
        static void Activate(GameObject go)
        {
            foreach (GameObject g in Subtree(go).ToList())
            {
                if (!IsLive(g)) continue;
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Enable(b);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go).ToList();
                var behaviours = all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                behaviours.ForEach(Disable);
                foreach (MonoBehaviour b in behaviours.Where(b => b.awoken)) Call(b, "OnDestroy");
                go.transform.parentTransform?.children.Remove(go.transform);
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    Disable(b);
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.atEndOfFrame = false;
            try
            {
                co.done = !co.routine.MoveNext();
            }
            catch (Exception e)
            {
                co.done = true;
                Errors.Add(e);
                Debug.Log(e);
            }
            if (co.done) return;
            co.resumeFrame = Time.frameCount + 1;
            // Only WaitForSeconds and WaitForEndOfFrame are told apart here. Any other yielded
            // value, such as a nested coroutine or an AsyncOperation, resumes on the next frame,
            // whereas Unity waits for it to finish.
            co.resumeTime = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            co.atEndOfFrame = co.routine.Current is WaitForEndOfFrame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.atEndOfFrame != endOfFrame) continue;
                if (endOfFrame || (co.resumeFrame <= Time.frameCount && co.resumeTime <= Time.time + 1e-4f)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static List<MonoBehaviour> LiveBehaviours() =>
            ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.live).ToList();

        static void Send(List<MonoBehaviour> behaviours, string name, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.live && b.enabled) Call(b, name, args);
            }
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            // Time moves forward by Time.deltaTime on every call, however much real time has
            // passed. Unity measures the elapsed time instead.
            Time.time += Time.deltaTime;
            var behaviours = LiveBehaviours();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                if (!b.live || !b.enabled) continue;
                b.started = true;
                Call(b, "Start");
            }
            Send(behaviours, "Update");
            RunCoroutines(false);
            Send(behaviours, "LateUpdate");
            // Unity calls OnGUI several times a frame, once per GUI event such as layout, repaint
            // or input. Here it runs once, so a label pressed with PressGui is seen by that single
            // pass only.
            Send(behaviours, "OnGUI");
            guiPress = null;
            RunCoroutines(true);
            foreach (Object obj in destroyQueue.ToList()) DestroyNow(obj);
            destroyQueue.Clear();
            foreach (var load in loads.ToList())
            {
                if (!load.allowSceneActivation)
                {
                    load.heldProgress = 0.9f;
                    continue;
                }
                loads.Remove(load);
                LoadScene(load.sceneName);
                load.done = true;
            }
            Input.EndFrame();
        }

        /// <summary>Builds a scene through its builder, then wakes its active objects.</summary>
        public static void LoadScene(string name)
        {
            building = name;
            try
            {
                Builders[name]();
            }
            finally
            {
                building = null;
            }
            loaded.Add(name);
            if (activeScene == DontDestroyScene) activeScene = name;
            foreach (GameObject root in Roots(name)) Activate(root);
        }

        internal static void UnloadScene(string name)
        {
            if (!loaded.Contains(name)) return;
            foreach (GameObject root in Roots(name)) DestroyNow(root);
            loaded.Remove(name);
            if (activeScene == name) activeScene = loaded.LastOrDefault() ?? DontDestroyScene;
        }

        public static void PressMouse() => Input.mouseDown = true;

        public static void PressKey(KeyCode key) => Input.keys.Add(key);

        public static void PressGui(string label) => guiPress = label;

        public static void Pause(bool paused) => Send(LiveBehaviours(), "OnApplicationPause", paused);

        public static void Quit() => Send(LiveBehaviours(), "OnApplicationQuit");
    }
}
