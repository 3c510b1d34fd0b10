// Stand-in for Unity's Transform and RectTransform: a parent/child tree of local position, rotation and scale,
// world values composed from the parents (scale applied per axis, no skew), and a RectTransform that keeps its
// rectangle as offsets from a single anchor point.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        [field: SerializeField]
        public Vector3 localPosition { get; set; }

        [field: SerializeField]
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        [field: SerializeField]
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 position
        {
            get => m_Parent == null ? localPosition
                : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, localPosition);
            set => localPosition = m_Parent == null ? value
                : Divide(Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        internal Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        /// <summary>Setting it is SetParent(value, true).</summary>
        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value, true);
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index) => m_Children[index];

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>Moves under parent (null: the scene root), appended after its children. With worldPositionStays
        /// the world pose and scale are kept, otherwise the local ones. Activation changes send OnEnable/OnDisable.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent)
            {
                return;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = parent == null ? scale : Divide(scale, parent.lossyScale);
            }
            EngineHost.Sync(gameObject, true);
        }

        /// <summary>Moves by translation along this transform's own axes (Space.Self).</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        /// <summary>Rotates by Euler angles about this transform's own axes (Space.Self).</summary>
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public IEnumerator GetEnumerator() => new List<Transform>(m_Children).GetEnumerator();

        internal bool IsUnder(Transform other)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (t == other)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Hands this transform's place in the tree and its local pose to a replacing RectTransform.</summary>
        internal void MoveTo(Transform replacement)
        {
            replacement.localPosition = localPosition;
            replacement.localRotation = localRotation;
            replacement.localScale = localScale;
            replacement.m_Parent = m_Parent;
            if (m_Parent != null)
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = replacement;
            }
            foreach (Transform child in m_Children)
            {
                child.m_Parent = replacement;
                replacement.m_Children.Add(child);
            }
            m_Children.Clear();
            m_Parent = null;
            destroyed = true;
        }

        private static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
    }

    /// <summary>Anchors are taken as coinciding, so the rectangle is offsetMin..offsetMax around the anchor.</summary>
    public sealed class RectTransform : Transform
    {
        [SerializeField]
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        [field: SerializeField]
        public Vector2 offsetMin { get; set; }

        [field: SerializeField]
        public Vector2 offsetMax { get; set; }

        public Vector2 pivot => m_Pivot;

        /// <summary>offsetMax - offsetMin; setting it keeps the pivot point where it is.</summary>
        public Vector2 sizeDelta
        {
            get => offsetMax - offsetMin;
            set
            {
                Vector2 size = sizeDelta;
                var pivotPoint = new Vector2(offsetMin.x + size.x * m_Pivot.x, offsetMin.y + size.y * m_Pivot.y);
                offsetMin = new Vector2(pivotPoint.x - value.x * m_Pivot.x, pivotPoint.y - value.y * m_Pivot.y);
                offsetMax = offsetMin + value;
            }
        }

        /// <summary>The rectangle in local space, relative to the pivot.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }
    }
}
