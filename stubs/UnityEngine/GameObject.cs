// Stand-in for the Unity engine: GameObject and Component (components, activation, lookups in
// the hierarchy).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each GameObject keeps a list of components, with its Transform always first, and registers
    /// itself and each component with Engine in creation order. SetActive re-runs the lifecycle
    /// check for every behaviour underneath, and the lookups scan the component lists in order and
    /// walk the transform tree. The tag setter accepts any string here, whereas Unity raises an
    /// error for a tag not defined in the Tag Manager. The layer setter accepts any int, whereas
    /// Unity reports an error outside 0 to 31.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true;
        internal bool m_IsPrefab;
        internal int m_Seq;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, false) { }

        public GameObject(string name, params Type[] components) : this(name, false, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool rectTransform, bool prefab)
        {
            m_Name = name;
            m_IsPrefab = prefab;
            Engine.Register(this);
            m_Transform = rectTransform ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.Register(m_Transform);
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        public bool activeSelf => m_Active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
                    if (!t.m_GameObject.m_Active) return false;
                return true;
            }
        }

        /// <summary>True for a prefab (an asset) and everything under it: no lifecycle runs there.</summary>
        internal bool IsAsset => m_Transform.root.m_GameObject.m_IsPrefab;

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            if (!m_Destroyed) Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_Transform is RectTransform)) ReplaceTransform();
                return m_Transform;
            }
            // The stub ignores the RequireComponent and DisallowMultipleComponent attributes,
            // whereas Unity adds the required components first and refuses a second component of a
            // disallowed type.
            return AddComponentInternal(type, true);
        }

        internal Component AddComponentInternal(Type type, bool wake)
        {
            var c = (Component)Cloner.CreateInstance(type);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.Register(c);
            if (wake && c is MonoBehaviour mb) Engine.RefreshBehaviour(mb);
            return c;
        }

        /// <summary>Adding a RectTransform replaces the Transform, as in Unity.</summary>
        private void ReplaceTransform()
        {
            Transform old = m_Transform;
            var rt = new RectTransform
            {
                m_GameObject = this,
                m_LocalPosition = old.m_LocalPosition,
                m_LocalScale = old.m_LocalScale,
                m_LocalEulerAngles = old.m_LocalEulerAngles,
                m_Parent = old.m_Parent,
            };
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rt.m_Children) child.m_Parent = rt;
            if (!ReferenceEquals(old.m_Parent, null))
                old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            m_Components[m_Components.IndexOf(old)] = rt;
            old.m_Destroyed = true;
            m_Transform = rt;
            Engine.Register(rt);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
                if (c is T t) list.Add(t);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                Collect(child.m_GameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal int m_Seq;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentInParent<T>(includeInactive);
    }
}
