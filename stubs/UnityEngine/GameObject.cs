// Stand-in for the Unity engine: GameObject, a named node holding components, with its active state.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cylinder = 2,
        Cube = 3,
        Plane = 4,
        Quad = 5
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        bool m_IsAsset;
        Transform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            s_All.Add(this);
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components)
                AddComponent(t);
        }

        internal GameObject(bool clone)
        {
            tag = "Untagged";
            s_All.Add(this);
        }

        // A prefab asset: kept out of the scene, its scripts do not run; Instantiate makes live copies.
        internal static GameObject CreatePrefabPlaceholder(string name)
        {
            var go = new GameObject(name);
            go.m_IsAsset = true;
            s_All.Remove(go);
            return go;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            // Every primitive but the sphere gets a BoxCollider here, a flat one for the quad;
            // Unity gives the capsule and cylinder a CapsuleCollider and the plane and quad a
            // MeshCollider.
            var collider = go.AddComponent(type == PrimitiveType.Sphere ? typeof(SphereCollider) : typeof(BoxCollider));
            if (type == PrimitiveType.Quad)
            {
                // A quad's collider is flat.
                ((BoxCollider)collider).size = new Vector3(1f, 1f, 0f);
            }
            return go;
        }

        /// <summary>
        /// Any string is accepted as a tag in this stub, and CompareTag and the tag searches below
        /// just compare strings, so an unknown tag simply matches nothing; Unity rejects a tag that
        /// is not defined in its tag settings.
        /// </summary>
        public string tag { get; set; }

        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed || m_IsAsset)
                    return false;
                var p = m_Transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
                return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy)
                HierarchyActiveChanged(!was);
        }

        internal void HierarchyActiveChanged(bool nowActive)
        {
            foreach (var c in m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                    continue;
                if (nowActive && !activeInHierarchy)
                    return;
                if (nowActive)
                    mb.OnActivated();
                else
                    mb.OnDeactivated();
            }
            foreach (Transform child in m_Transform.ChildrenSnapshot())
            {
                if (nowActive && !activeInHierarchy)
                    return;
                if (child.gameObject.m_ActiveSelf && child.parent == m_Transform)
                    child.gameObject.HierarchyActiveChanged(nowActive);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: " + componentType + " is not a component type.");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null)
                        AddComponent(t);
                }
            }
            if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
            {
                var rt = new RectTransform();
                rt.m_GameObject = this;
                rt.TakeOver(m_Transform);
                m_Components[m_Components.IndexOf(m_Transform)] = rt;
                m_Transform.m_Destroyed = true;
                m_Transform = rt;
                return rt;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
                return m_Transform;
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                EngineLoop.Register(mb);
                if (activeInHierarchy)
                    mb.OnActivated();
            }
            return c;
        }

        internal void AttachClonedComponent(Component c)
        {
            c.m_GameObject = this;
            var t = c as Transform;
            if (t != null)
                m_Transform = t;
            m_Components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null)
                EngineLoop.Register(mb);
        }

        internal int IndexOfComponent(Component c)
        {
            return m_Components.IndexOf(c);
        }

        internal Component GetComponentAt(int index)
        {
            return m_Components[index];
        }

        internal void RemoveComponent(Component c)
        {
            m_Components.Remove(c);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (var c in m_Components)
            {
                if (!c.m_Destroyed && c is T)
                    results.Add((T)(object)c);
            }
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (var c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    list.Add(c);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        // The object itself is always searched; its children only while active, unless includeInactive.
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            var c = GetComponent(type);
            if (c != null)
                return c;
            foreach (var child in m_Transform.ChildrenSnapshot())
            {
                c = child.gameObject.ChildComponent(type, includeInactive);
                if (c != null)
                    return c;
            }
            return null;
        }

        Component ChildComponent(Type type, bool includeInactive)
        {
            return includeInactive || activeInHierarchy ? GetComponentInChildren(type, includeInactive) : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInChildren(false, results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(typeof(T), includeInactive, results);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }

        void CollectInChildren<T>(Type type, bool includeInactive, List<T> results)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (var c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    results.Add((T)(object)c);
            }
            foreach (var child in m_Transform.ChildrenSnapshot())
                child.gameObject.CollectInChildren(type, includeInactive, results);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (var t = m_Transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                    continue;
                var c = t.gameObject.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            GetComponentsInParent(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            for (var t = m_Transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                    continue;
                foreach (var c in t.gameObject.m_Components)
                {
                    if (!c.m_Destroyed && c is T)
                        results.Add((T)(object)c);
                }
            }
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (!activeInHierarchy)
                return;
            foreach (var c in m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                    received |= mb.CallMessage(methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                bool rooted = name.StartsWith("/");
                var path = rooted ? name.Substring(1) : name;
                foreach (var go in s_All.ToArray())
                {
                    if (go.m_Destroyed || (rooted && go.m_Transform.parent != null))
                        continue;
                    var found = go.m_Transform.parent == null ? FindPath(go, path) : null;
                    if (found == null && !rooted)
                        found = FindPath(go, path);
                    if (found != null && found.activeInHierarchy)
                        return found;
                }
                return null;
            }
            foreach (var go in s_All)
            {
                if (go.name == name && go.activeInHierarchy)
                    return go;
            }
            return null;
        }

        static GameObject FindPath(GameObject start, string path)
        {
            int slash = path.IndexOf('/');
            var first = slash < 0 ? path : path.Substring(0, slash);
            if (start.name != first)
                return null;
            if (slash < 0)
                return start;
            var t = start.m_Transform.Find(path.Substring(slash + 1));
            return t != null ? t.gameObject : null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in s_All)
            {
                if (go.tag == tag && go.activeInHierarchy)
                    return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in s_All)
            {
                if (go.tag == tag && go.activeInHierarchy)
                    list.Add(go);
            }
            return list.ToArray();
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed)
                return;
            if (activeInHierarchy)
                HierarchyActiveChanged(false);
            m_Transform.DetachRaw();
            DestroyTree();
        }

        void DestroyTree()
        {
            foreach (var c in m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null)
                    mb.CallDestroy();
            }
            foreach (var child in m_Transform.ChildrenSnapshot())
                child.gameObject.DestroyTree();
            foreach (var c in m_Components)
                c.m_Destroyed = true;
            m_Destroyed = true;
            s_All.Remove(this);
        }
    }
}
