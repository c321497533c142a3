// Stand-in for UnityEngine.Transform and RectTransform: the parent/child tree with local and world position, rotation and scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        Vector3 _localPosition;
        Vector3 _localScale = Vector3.one;
        Vector3 _localEuler;
        Quaternion _localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return _parent; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localEuler; }
            set
            {
                _localEuler = value;
                _localRotation = Quaternion.Euler(value);
            }
        }

        internal Quaternion localRotation
        {
            get { return _localRotation; }
            set
            {
                _localRotation = value;
                _localEuler = value.eulerAngles;
            }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { localRotation = _parent == null ? value : _parent.rotation.Inverse() * value; }
        }

        internal Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        internal Vector3 TransformPoint(Vector3 local)
        {
            return position + rotation * Vector3.Scale(lossyScale, local);
        }

        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 s = lossyScale;
            Vector3 v = rotation.Inverse() * (world - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        /// <summary>
        /// With worldPositionStays only position and rotation are restored and localScale is left
        /// as it was, whereas Unity also changes localScale to keep the world scale.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            bool was = gameObject.activeInHierarchy;
            Detach();
            if (parent != null)
                AttachTo(parent);
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }
            if (was != gameObject.activeInHierarchy)
                ActiveChanged(!was);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        internal T FindInChildren<T>()
        {
            if (!gameObject.activeInHierarchy)
                return default(T);
            T found = gameObject.GetComponent<T>();
            if (found != null)
                return found;
            foreach (var child in children)
            {
                found = child.FindInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        internal void AttachTo(Transform parent)
        {
            _parent = parent;
            parent.children.Add(this);
            gameObject.isAsset = parent.gameObject.isAsset;
        }

        internal void Detach()
        {
            if (_parent != null)
                _parent.children.Remove(this);
            _parent = null;
        }

        internal void CopyLocal(Transform source)
        {
            _localPosition = source._localPosition;
            _localScale = source._localScale;
            _localEuler = source._localEuler;
            _localRotation = source._localRotation;
        }

        // Moves the other transform's place in the tree over to this one (when a Transform becomes a RectTransform).
        internal void TakeTree(Transform other)
        {
            foreach (var child in other.children)
                child._parent = this;
            children.AddRange(other.children);
            other.children.Clear();
            if (other._parent != null)
            {
                int index = other._parent.children.IndexOf(other);
                other._parent.children[index] = this;
                _parent = other._parent;
            }
        }

        // Sends OnEnable/Awake (or OnDisable) down the subtree whose activeInHierarchy has just changed.
        internal void ActiveChanged(bool active)
        {
            foreach (var component in gameObject.components.ToArray())
            {
                if (component.gameObject == gameObject)
                    component.Activate(active);
            }
            foreach (var child in children.ToArray())
            {
                if (child.gameObject.activeSelf)
                    child.ActiveChanged(active);
            }
        }

        // Wakes a new clone's tree, as Instantiate does.
        internal void Activate()
        {
            if (gameObject.activeInHierarchy)
                ActiveChanged(true);
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Edge
        {
            Left,
            Right,
            Top,
            Bottom
        }

        Vector2 _sizeDelta = new Vector2(100, 100);

        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// No anchors are kept, so this is just localPosition's x and y, whereas Unity measures it
        /// from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(_sizeDelta.x * pivot.x, _sizeDelta.y * pivot.y); }
            set
            {
                Vector2 max = offsetMax;
                _sizeDelta = max - value;
                anchoredPosition = value + new Vector2(_sizeDelta.x * pivot.x, _sizeDelta.y * pivot.y);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(_sizeDelta.x * (1 - pivot.x), _sizeDelta.y * (1 - pivot.y)); }
            set
            {
                Vector2 min = offsetMin;
                _sizeDelta = value - min;
                anchoredPosition = min + new Vector2(_sizeDelta.x * pivot.x, _sizeDelta.y * pivot.y);
            }
        }

        // As Unity: the pivot sits inset plus its share of the size in from that edge of the parent.
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            // Unity also moves the anchors on that axis onto the edge; with no anchors here, only
            // sizeDelta and anchoredPosition change.
            bool horizontal = edge == Edge.Left || edge == Edge.Right;
            bool start = edge == Edge.Left || edge == Edge.Bottom;
            float share = horizontal ? pivot.x : pivot.y;
            float position = start ? inset + size * share : -inset - size * (1 - share);
            if (horizontal)
            {
                _sizeDelta.x = size;
                anchoredPosition = new Vector2(position, anchoredPosition.y);
            }
            else
            {
                _sizeDelta.y = size;
                anchoredPosition = new Vector2(anchoredPosition.x, position);
            }
        }
    }
}
