// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour),
// written for this project from what its scripts call; Unity can't run here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, NotEditable = 8 }

    public class Object
    {
        string _name;
        internal bool destroyed;
        public HideFlags hideFlags;

        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return this == other as Object; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Clones the object's tree; references inside the tree point at the clones.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = Engine.Clone(source, null, map);
            clone.name += "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component component && !(component is Transform))
                {
                    Engine.Remap(component, map);
                }
            }
            Engine.RefreshTree(clone);
            return (T)map[original];
        }

        public static void Destroy(Object obj) { Engine.pendingDestroy.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).dontDestroy = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.activeInHierarchy)
                {
                    // Only components are collected, so FindObjectsOfType<GameObject>() is always
                    // empty here, while Unity returns the active GameObjects.
                    found.AddRange(go.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroy;
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            Type transformType = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)Attach((Component)Activator.CreateInstance(transformType));
            foreach (Type type in components)
            {
                if (type != transformType)
                {
                    AddComponent(type);
                }
            }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parentField is null || transform.parentField.gameObject.activeInHierarchy); }
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is Transform t)
            {
                transform = t;
            }
            return component;
        }

        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            Engine.RefreshObject(this);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T[] GetComponents<T>()
        {
            return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)(object)c).ToArray();
        }

        public T GetComponent<T>()
        {
            T[] found = GetComponents<T>();
            return found.Length > 0 ? found[0] : default;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.RefreshTree(this);
        }

        public static GameObject Find(string name)
        {
            // Only an exact name matches; Unity's GameObject.Find also takes a path such as "A/B"
            // and walks the hierarchy.
            return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>
        /// Calls the method on every enabled script of the object that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!Engine.SendAll(this, methodName, value))
            {
                Console.WriteLine("SendMessage " + methodName + " has no receiver on " + name);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public T GetComponentInParent<T>()
        {
            // The walk does not check activeInHierarchy, so an inactive object or parent can still
            // supply the result; Unity's GetComponentInParent skips inactive GameObjects by
            // default.
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// This object's and its descendants' components, on active objects only.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            if (gameObject.activeInHierarchy)
            {
                found.AddRange(GetComponents<T>());
                foreach (Transform child in transform.children)
                {
                    found.AddRange(child.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }

        internal virtual Component CloneFor(GameObject owner)
        {
            // MemberwiseClone copies every field, including private and non-serialized ones,
            // whereas Unity's Instantiate copies only serialized fields.
            Component clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            return clone;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                if (this is MonoBehaviour script)
                {
                    Engine.Refresh(script);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); }

        internal override Component CloneFor(GameObject owner)
        {
            MonoBehaviour clone = (MonoBehaviour)base.CloneFor(owner);
            clone.awoken = clone.live = clone.started = false;
            return clone;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
