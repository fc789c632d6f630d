/*
 * Static helpers that switch GameObjects on or off, singly, in collections or as children. They
 * also enable or disable one component type across a hierarchy. Every activation path ends in
 * SetState(GameObject), which skips null objects and calls SetActive only when the flag actually
 * changes. The class derives from MonoBehaviour, which puts the inherited static Destroy in scope
 * for DestroyAllChildren.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.Utility
{
    public class GameObjectUtils : MonoBehaviour
    {
        public static void SetStateAllChild(GameObject parent, bool state)
        {
            GameObjectUtils.SetStateAllChild(parent.transform, state);
        }

        public static void SetStateAllChild(Transform parent, bool state)
        {
            // Only direct children are toggled. Deeper descendants keep their own flags, though an
            // inactive parent still hides them.
            foreach (Transform child in parent)
            {
                GameObjectUtils.SetState( child, state);
            }
        }

        public static void SetStateAll(bool state, params Transform[] container)
        {
            // The cast routes to the IEnumerable overload. The params form lets callers list
            // objects inline, e.g. SetStateAll(false, a, b).
            SetStateAll((IEnumerable<Transform>)container, state);
        }

        public static void SetStateAll(bool state, params GameObject[] container)
        {
            SetStateAll((IEnumerable<GameObject>)container, state);
        }

        public static void SetStateAll(IEnumerable<Transform> container, bool state)
        {
            foreach (Transform transform in container)
            {
                SetState( transform, state);
            }
        }

        public static void SetStateAll(IEnumerable<GameObject> containers, bool state)
        {
            foreach (GameObject container in containers)
            {
                SetState(container, state);
            }
        }

        public static void SetState(Transform t, bool state)
        {
            if (t != null)
            {
                SetState(t.gameObject, state);
            }
        }

        public static void SetState(GameObject o, bool state)
        {
            // Unity's null check also treats destroyed objects as null. activeSelf is the object's
            // own flag, so a child under an inactive parent still counts as active here.
            if (o != null && o.gameObject.activeSelf != state)
            {
                o.gameObject.SetActive(state);
            }
        }

        public static void SetComponentStateRecursively<ComponentType>(GameObject o, bool state) where ComponentType : Component
        {
            GameObjectUtils.SetComponentStateRecursively<ComponentType>(o.transform, state);
        }

        /// <summary>
        /// Post-order: the whole subtree, inactive children included, is handled before the node
        /// itself.
        /// </summary>
        public static void SetComponentStateRecursively<ComponentType>(Transform t, bool state) where ComponentType : Component
        {
            if (t.childCount > 0)
            {
                foreach (Transform child in t)
                {
                    GameObjectUtils.SetComponentStateRecursively<ComponentType>(child, state);
                }
            }

            GameObjectUtils.SetComponentState<ComponentType>(t, state);
        }

        public static void SetComponentState<ComponentType>(Transform t, bool state) where ComponentType : Component
        {
            GameObjectUtils.SetComponentState<ComponentType>(t.gameObject, state);
        }

        public static void SetComponentState<ComponentType>(GameObject o, bool state) where ComponentType : Component
        {
            // GetComponent returns only the first component of that type, so duplicate components
            // on one object are left as they are.
            ComponentType component = o.GetComponent<ComponentType>();
            if (component != null)
            {
                // Collider does not derive from Behaviour, so it needs its own branch. Component
                // types that are neither, such as renderers, are not changed.
                if (typeof(Behaviour).IsAssignableFrom(component.GetType()))
                {
                    (component as Behaviour).enabled = state;
                }

                if (typeof(Collider).IsAssignableFrom(component.GetType()))
                {
                    (component as Collider).enabled = state;
                }
            }
        }


        public static void DestroyAllChildren(Transform parent)
        {
            foreach (Transform child in parent)
            {
                // Destroy takes effect at the end of the frame, so the children are still present
                // while this loop walks them.
                Destroy(child.gameObject);
            }
        }
    }
}
