/*
 * Wraps a GameObject so that its own active flag (activeSelf) can be read and set through the
 * m_IsActive property.
 */
using UnityEngine;

namespace PrefabEvolution
{
    public class GameObjectWrapper
    {
        public GameObject target;

        public GameObjectWrapper(GameObject target)
        {
            this.target = target;
        }

        public bool m_IsActive
        {
            get { return target.activeSelf; }
            set { target.SetActive(value); }
        }
    }
}
