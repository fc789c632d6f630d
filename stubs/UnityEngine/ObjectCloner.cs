// Stand-in for the Unity engine: the copying done by Object.Instantiate. Copies a GameObject tree with
// its components' fields; references to objects inside the copied tree are pointed at their copies,
// lists and arrays are copied, [Serializable] classes are deep-copied, other reference values keep
// what the new component's constructor gave them (Unity does not copy what it does not serialize).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject CloneTree(GameObject src, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            var clone = CloneNode(src, map, pairs);
            clone.name = src.name + "(Clone)";
            foreach (var p in pairs)
                CopyFields(p.Key, p.Value, map);
            clone.transform.PlaceClone(src.transform, parent, worldPositionStays);
            if (clone.activeInHierarchy)
                clone.HierarchyActiveChanged(true);
            return clone;
        }

        static GameObject CloneNode(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(true);
            go.name = src.name;
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_ActiveSelf = src.activeSelf;
            map[src] = go;
            foreach (var c in src.m_Components)
            {
                if (c.m_Destroyed)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = copy;
                go.AttachClonedComponent(copy);
                var t = copy as Transform;
                if (t != null)
                    t.CopyLocalFrom((Transform)c);
                else
                    pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in src.transform.ChildrenSnapshot())
            {
                var cc = CloneNode(child.gameObject, map, pairs);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            var b = src as Behaviour;
            if (b != null)
                ((Behaviour)dst).enabled = b.enabled;
            for (var t = src.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour))
                    continue;
                // Every instance field declared on the script's own classes is copied, including
                // private fields and fields marked [NonSerialized], whereas Unity's Instantiate
                // copies only the fields it serializes.
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly && !f.FieldType.IsValueType && f.FieldType != typeof(string))
                        continue;
                    object v;
                    if (TryCopyValue(f.GetValue(src), f.FieldType, map, 0, out v))
                        f.SetValue(dst, v);
                }
            }
        }

        static bool TryCopyValue(object value, Type fieldType, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return true;
            var o = value as Object;
            if (o != null)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped))
                    result = mapped;
                return true;
            }
            var type = value.GetType();
            if (type.IsValueType)
                return true;
            if (depth > 8 || value is Delegate)
                return false;
            var array = value as Array;
            if (array != null && array.Rank == 1)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object e;
                    TryCopyValue(array.GetValue(i), type.GetElementType(), map, depth + 1, out e);
                    copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    object e;
                    TryCopyValue(item, type.GetGenericArguments()[0], map, depth + 1, out e);
                    list.Add(e);
                }
                result = list;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(type))
            {
                object copy;
                try
                {
                    copy = Activator.CreateInstance(type, true);
                }
                catch (MissingMethodException)
                {
                    copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                }
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(Fields))
                    {
                        object v;
                        if (f.IsInitOnly && !f.FieldType.IsValueType)
                            continue;
                        if (TryCopyValue(f.GetValue(value), f.FieldType, map, depth + 1, out v))
                            f.SetValue(copy, v);
                    }
                }
                result = copy;
                return true;
            }
            return false;
        }
    }
}
