// Stand-in for UnityEngine.GameObject: a node of the scene tree with its components, layer and active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isAsset;
        Transform _transform;

        /// <summary>
        /// A plain field here, so any value is kept, while Unity's layer property rejects values
        /// outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object", false)
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            _transform = rect ? new RectTransform() : new Transform();
            Attach(_transform, false);
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && !isAsset && activeSelfField && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value)
                return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was != activeInHierarchy)
                _transform.ActiveChanged(!was);
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(T) == typeof(RectTransform))
            {
                var rect = new RectTransform();
                rect.CopyLocal(_transform);
                rect.TakeTree(_transform);
                components[components.IndexOf(_transform)] = rect;
                rect.gameObject = this;
                _transform = rect;
                return rect as T;
            }
            var component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component, true);
            return component;
        }

        internal void Attach(Component component, bool wake)
        {
            component.gameObject = this;
            components.Add(component);
            var behaviour = component as MonoBehaviour;
            if (behaviour != null)
                Engine.behaviours.Add(behaviour);
            if (wake && activeInHierarchy)
                component.Activate(true);
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (component is T)
                    return (T)(object)component;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            // A leading slash does not tie the path to a root object here as it does in Unity:
            // "/A/B" finds any active B whose parent is named A.
            string[] path = name.Trim('/').Split('/');
            foreach (var go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy || go.name != path[path.Length - 1])
                    continue;
                Transform t = go.transform;
                int i = path.Length - 2;
                for (; i >= 0 && t.parent != null && t.parent.name == path[i]; i--)
                    t = t.parent;
                if (i < 0)
                    return go;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (destroyed)
                return;
            if (activeInHierarchy)
                _transform.ActiveChanged(false);
            foreach (var child in _transform.children.ToArray())
                child.gameObject.DestroyNow();
            foreach (var component in components.ToArray())
                component.DestroyNow();
            _transform.Detach();
            Engine.objects.Remove(this);
            base.DestroyNow();
        }
    }
}
