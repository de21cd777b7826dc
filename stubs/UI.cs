// Stand-in for Unity's UI (Text, Button, InputField) and events (UnityEvent, UnityAction).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();

        /// <summary>
        /// A copy whose listeners bound to objects of a cloned tree are bound to the clones.
        /// </summary>
        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            UnityEventBase clone = (UnityEventBase)MemberwiseClone();
            // Carries over every listener, AddListener ones included, rebinding those whose target
            // is mapped; in Unity a clone keeps only serialized persistent listeners, not runtime
            // ones.
            clone.listeners = listeners.ConvertAll(d => d.Target is Object target && map.TryGetValue(target, out Object bound)
                ? Delegate.CreateDelegate(d.GetType(), bound, d.Method) : d);
            return clone;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour, IColored
    {
        public string text;
        public Color color { get; set; } = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : MonoBehaviour
    {
        public string text;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }
}
