/*
 * Extension methods for GameObjects and Transforms. Spawning and recycling go through the
 * PrefabPoolManager singleton, so that manager must have run Awake first. SetState wrappers
 * forward to GameObjectUtils, and a coroutine variant spreads activation over several frames.
 * Search helpers find descendants, including inactive ones, walk up the parent chain for
 * components and build a dash-joined name path from the root.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using LpClient.Utility.Generic;
using LpClient.Utility.Pooling;
using UnityEngine;

namespace LpClient.Utility
{
    public static class GameObjectUtilsExtension
    {
        /// <summary>
        /// layer -1 copies the parent's layer. A value from 0 to 31 sets that layer. Any other
        /// value leaves the prefab's own layer.
        /// </summary>
        public static GameObject SpawnRecyclableChild(this GameObject parent, GameObject prefab, int layer = -1)
        {
            // Instance is null until PrefabPoolManager's Awake has run, and this line would then
            // throw.
            GameObject child = SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Spawn(prefab);
            if (child != null && parent != null)
            {
                var childTransform = child.transform;
                // Setting parent keeps the world pose, so the local values are reset next. This
                // puts the child at the parent's origin with unit rotation and scale.
                childTransform.parent = parent.transform;
                childTransform.localPosition = Vector3.zero;
                childTransform.localRotation = Quaternion.identity;
                childTransform.localScale = Vector3.one;

                if (layer == -1)
                {
                    child.layer = parent.layer;
                }
                else if (layer > -1 && layer < 32)
                {
                    child.layer = layer;
                }
            }

            return child;
        }

        public static void Recycle(this GameObject instance)
        {
            SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Recycle(instance);
        }

        public static void SetState(this Transform t, bool state)
        {
            GameObjectUtils.SetState(t, state);
        }

        public static void SetState(this GameObject go, bool state)
        {
            GameObjectUtils.SetState(go, state);
        }

        /// <summary>
        /// Reading transform on a null or destroyed component would throw, hence the guard.
        /// </summary>
        public static void SetState(this MonoBehaviour m, bool state)
        {
            if (m != null)
            {
                GameObjectUtils.SetState(m.transform, state);
            }
        }

        public static void SetState(this Transform[] transforms, bool state)
        {
            if (transforms != null)
            {
                foreach (Transform t in transforms)
                {
                    SetState(t, state);
                }
            }
        }

        /// <summary>
        /// mono only hosts the coroutine. If its GameObject is deactivated or destroyed mid-way,
        /// the coroutine stops and onDone is never called. onDone must not be null.
        /// </summary>
        public static void SetStateAsync(this Transform[] transforms, bool state, MonoBehaviour mono, System.Action onDone)
        {
            mono.StartCoroutine(SetStateAsynchronously(transforms, state, onDone));
        }

        private static IEnumerator SetStateAsynchronously(Transform[] transforms, bool state, System.Action onDone)
        {
            Stopwatch s = new Stopwatch();
            s.Start();
            foreach (Transform transform in transforms)
            {
                SetState(transform, state);
                // Checked after each item, so a frame may run slightly past 30 ms. Example: items
                // costing 10 ms each are handled three per frame, with a yield after the third.
                if (s.ElapsedMilliseconds >= 30)
                {
                    yield return null;
                    s.Reset();
                    s.Start();
                }
            }

            onDone.Invoke();
        }

        public static Transform FindChildIncludeInactive(this Transform t, string name)
        {
            // Exact, case-sensitive match in depth-first order. Returns the first hit anywhere
            // below t, or null; t itself is never matched.
            Transform[] children = GetChildrenIncludeInactive(t);
            foreach (Transform child in children)
            {
                if (child.name.Equals(name))
                {
                    return child;
                }
            }

            return null;
        }

        public static Transform[] GetChildrenIncludeInactive(this Transform t)
        {
            List<Transform> children = new List<Transform>();
            // The true argument includes inactive objects. The result also contains t itself,
            // which the check below drops.
            Component[] components = t.gameObject.GetComponentsInChildren(typeof (Transform), true);
            if (components != null)
            {
                foreach (Transform child in components)
                {
                    if (child != t)
                    {
                        children.Add(child);
                    }
                }
            }

            return children.ToArray();
        }

        public static Transform[] GetDirectChildrenIncludeInactive(this Transform t)
        {
            List<Transform> children = new List<Transform>();
            Component[] components = t.gameObject.GetComponentsInChildren(typeof (Transform), true);
            if (components != null)
            {
                foreach (Transform child in components)
                {
                    // The whole subtree is fetched and then filtered down to transforms whose
                    // parent is t.
                    if (child != t && child.parent == t)
                    {
                        children.Add(child);
                    }
                }
            }

            return children.ToArray();
        }

        public static Transform[] GetChildrenIncludeInactive(this GameObject o)
        {
            return o.transform.GetChildrenIncludeInactive();
        }

        /// <summary>
        /// Checks t first and then each ancestor in turn, returning the nearest match, or null if
        /// none is found or transform is null.
        /// </summary>
        public static T GetComponentInParentRecursive<T>(this Transform transform) where T : Component
        {
            if (transform != null)
            {
                T c = transform.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }

                if (transform.parent != null)
                {
                    return transform.parent.GetComponentInParentRecursive<T>();
                }
            }


            return null;
        }

        public static T GetComponentInParentRecursive<T>(this GameObject o) where T : Component
        {
            return o.transform.GetComponentInParentRecursive<T>();
        }

        /// <summary>
        /// Results are ordered nearest first: t's own component, then its parent's, up to the root.
        /// Recursion depth equals the hierarchy depth.
        /// </summary>
        public static T[] GetComponentsInParentRecursive<T>(this Transform transform) where T : Component
        {
            List<T> components = new List<T>();
            if (transform != null)
            {
                T c = transform.GetComponent<T>();
                if (c != null)
                {
                    components.Add(c);
                }

                if (transform.parent != null)
                {
                    components.AddRange(transform.parent.GetComponentsInParentRecursive<T>());
                }
            }

            return components.ToArray();
        }

        public static T[] GetComponentsInParentRecursive<T>(this GameObject o) where T : Component
        {
            return o.transform.GetComponentsInParentRecursive<T>();
        }

        public static string GetPathWithParents(this Transform t)
        {
            // With Transform as T every level matches, so parents[0] is t and the last entry is
            // the root.
            Transform[] parents = t.GetComponentsInParentRecursive<Transform>();
            string path = string.Empty;
            // Runs from the root down to index 1, skipping t, whose name is appended last.
            // Example: Root > Panel > Button gives "Root-Panel-Button".
            for (int i = parents.Length - 1; i > 0; i--)
            {
                path += parents[i].name + "-";
            }

            path += t.name;
            return path;
        }

        public static string GetPathWithParents(this GameObject o)
        {
            return o.transform.GetPathWithParents();
        }
    }
}
