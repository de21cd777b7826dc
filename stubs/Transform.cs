// Stand-in for Unity's Transform and RectTransform: parent and children, local and world position
// and scale, no rotation; a RectTransform's rect comes from sizeDelta and pivot around its position.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentField; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }

        public Vector3 lossyScale
        {
            get { return parentField is null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentField is null ? localPosition : parentField.position + Vector3.Scale(parentField.lossyScale, localPosition); }
            set
            {
                if (parentField is null)
                {
                    localPosition = value;
                }
                else
                {
                    Vector3 offset = value - parentField.position, scale = parentField.lossyScale;
                    localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
                }
            }
        }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            parentField?.children.Remove(this);
            parentField = parent;
            parent?.children.Add(this);
            position = world;
            Engine.RefreshTree(gameObject);
        }

        /// <summary>
        /// A child by name, or a path of names such as "A/B"; inactive children are found too.
        /// </summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string name in path.Split('/'))
            {
                found = found.children.Find(child => child.name == name);
                if (found is null)
                {
                    return null;
                }
            }
            return found;
        }

        internal override Component CloneFor(GameObject owner)
        {
            Transform clone = (Transform)base.CloneFor(owner);
            clone.parentField = null;
            clone.children = new List<Transform>();
            return clone;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Rect rect
        {
            // The size is sizeDelta alone, which in Unity holds only when the anchors meet at one
            // point. There are no anchors here.
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        public Vector2 offsetMin { get { return (Vector2)localPosition + rect.min; } set { Place(value, offsetMax); } }
        public Vector2 offsetMax { get { return (Vector2)localPosition + rect.max; } set { Place(offsetMin, value); } }

        void Place(Vector2 min, Vector2 max)
        {
            sizeDelta = max - min;
            Vector2 at = min + Vector2.Scale(sizeDelta, pivot);
            localPosition = new Vector3(at.x, at.y, localPosition.z);
        }

        /// <summary>
        /// Bottom-left, top-left, top-right, bottom-right, in world space.
        /// </summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            Vector2[] local = { new Vector2(r.xMin, r.yMin), new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax), new Vector2(r.xMax, r.yMin) };
            for (int i = 0; i < 4; i++)
            {
                corners[i] = position + Vector3.Scale(lossyScale, local[i]);
            }
        }
    }
}
