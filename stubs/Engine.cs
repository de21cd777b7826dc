// Stand-in for Unity's player loop: messages, frames, coroutines, deferred Destroy, scene loads and
// Instantiate's cloning. The host drives it with Build, Step and Broadcast; Unity can't run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static bool building;
        internal static int frameCount;

        /// <summary>
        /// Forgets every object and all engine state, for a new start of the host.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            pendingDestroy.Clear();
            routines.Clear();
            frameCount = 0;
            SceneManager.pending = null;
            Resources.registered.Clear();
            Input.Reset();
            Microphone.End(null);
            Microphone.level = 0;
            Physics2D.contacts.Clear();
        }

        /// <summary>
        /// Runs a builder; the objects it makes get Awake and OnEnable after it returns, in creation
        /// order, as a loaded scene does.
        /// </summary>
        public static void Build(Action builder)
        {
            int first = objects.Count;
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.GetRange(first, objects.Count - first))
            {
                RefreshObject(go);
            }
        }

        /// <summary>
        /// One frame of Time.deltaTime seconds.
        /// </summary>
        public static void Step()
        {
            frameCount++;
            Input.NextFrame();
            foreach (MonoBehaviour script in LiveScripts())
            {
                if (script.live && !script.started)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            // This stub calls FixedUpdate exactly once per Step and simulates physics for
            // Time.deltaTime. Unity instead runs FixedUpdate zero or more times per frame on its
            // own fixed timestep. No LateUpdate is sent here either, whereas Unity sends it after
            // Update every frame.
            Tick("FixedUpdate");
            Physics2D.Simulate(Time.deltaTime);
            Tick("Update");
            RunRoutines();
            Microphone.Record(Time.deltaTime);
            // A Destroy asked for while these are destroyed waits for the next frame's end.
            Object[] due = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object obj in due)
            {
                DestroyNow(obj);
            }
            if (SceneManager.pending != null)
            {
                LoadScene();
            }
        }

        /// <summary>
        /// Sends a message to every active, enabled script.
        /// </summary>
        public static void Broadcast(string message, object value)
        {
            foreach (MonoBehaviour script in LiveScripts())
            {
                if (script.live)
                {
                    Send(script, message, value);
                }
            }
        }

        static void Tick(string message)
        {
            foreach (MonoBehaviour script in LiveScripts())
            {
                if (script.live && script.started)
                {
                    Send(script, message);
                }
            }
        }

        static List<MonoBehaviour> LiveScripts()
        {
            var scripts = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component component in go.components)
                {
                    if (component is MonoBehaviour script && script.live)
                    {
                        scripts.Add(script);
                    }
                }
            }
            return scripts;
        }

        internal static bool SendAll(GameObject go, string message, object value)
        {
            bool received = false;
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour script && script.live)
                {
                    received |= Send(script, message, value);
                }
            }
            return received;
        }

        /// <summary>
        /// Calls the script's method of that name, whatever its access; an exception is logged and
        /// the frame goes on, as in Unity.
        /// </summary>
        internal static bool Send(MonoBehaviour script, string message, object value = null)
        {
            MethodInfo method = FindMethod(script.GetType(), message, value != null);
            if (method == null)
            {
                return false;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                Type type = parameters[0].ParameterType;
                args = new[] { value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture) };
            }
            try
            {
                method.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        static MethodInfo FindMethod(Type type, string name, bool withValue)
        {
            var key = (type, name, withValue);
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == (withValue ? 1 : 0)))
                        {
                            found = m;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        internal static void RefreshTree(GameObject go)
        {
            RefreshObject(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                RefreshTree(child.gameObject);
            }
        }

        internal static void RefreshObject(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour script)
                {
                    Refresh(script);
                }
            }
        }

        /// <summary>
        /// Awake once the object is active; OnEnable and OnDisable as the script starts or stops
        /// being active and enabled. A scene being built waits for the builder to return.
        /// </summary>
        internal static void Refresh(MonoBehaviour script)
        {
            if (building)
            {
                return;
            }
            if (!script.destroyed && !script.awoken && script.gameObject.activeInHierarchy)
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            bool live = script.awoken && !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;
            if (live != script.live)
            {
                script.live = live;
                Send(script, live ? "OnEnable" : "OnDisable");
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
            {
                routines.Add(routine);
            }
        }

        static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                return false;
            }
            routine.frame = frameCount;
            // Only WaitForSeconds delays a routine here. Any other yielded value, including a
            // nested IEnumerator or WaitForEndOfFrame, resumes on the next frame. Unity, by
            // contrast, waits for a yielded coroutine to finish and resumes WaitForEndOfFrame late
            // in the same frame.
            routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        static void RunRoutines()
        {
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frameCount && Time.time >= routine.until)
                {
                    try
                    {
                        if (!Advance(routine))
                        {
                            routines.Remove(routine);
                        }
                    }
                    catch (Exception e)
                    {
                        routines.Remove(routine);
                        Debug.LogException(e);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
            }
            foreach (Component component in go != null ? go.components.ToArray() : new[] { (Component)obj })
            {
                component.destroyed = true;
                if (component is MonoBehaviour script)
                {
                    Refresh(script);
                    if (script.awoken)
                    {
                        Send(script, "OnDestroy");
                    }
                }
                component.gameObject.components.Remove(component);
            }
            if (go != null)
            {
                go.destroyed = true;
                go.transform.parentField?.children.Remove(go.transform);
                objects.Remove(go);
            }
        }

        /// <summary>
        /// Destroys every object that isn't kept with DontDestroyOnLoad, then builds the scene.
        /// </summary>
        static void LoadScene()
        {
            string scene = SceneManager.pending;
            SceneManager.pending = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentField is null && !go.dontDestroy)
                {
                    DestroyNow(go);
                }
            }
            SceneManager.active = scene;
            Build(SceneManager.builders[scene]);
        }

        internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name);
            clone.components.Clear();
            foreach (Component component in source.components)
            {
                map[component] = clone.Attach(component.CloneFor(clone));
            }
            map[source] = clone;
            clone.layer = source.layer;
            clone.activeSelf = source.activeSelf;
            clone.transform.parentField = parent;
            parent?.children.Add(clone.transform);
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        /// <summary>
        /// Points a cloned script's references to objects inside the cloned tree, UnityEvent
        /// listeners included, at their clones.
        /// </summary>
        internal static void Remap(Component component, Dictionary<Object, Object> map)
        {
            for (Type t = component.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value is Object obj && map.TryGetValue(obj, out Object clone))
                    {
                        field.SetValue(component, clone);
                    }
                    else if (value is Events.UnityEventBase unityEvent)
                    {
                        field.SetValue(component, unityEvent.CloneFor(map));
                    }
                }
            }
        }
    }
}
