/*
 * Computes the axis-aligned box around the NGUI widgets under a transform, expressed in another
 * transform's local space. The public overloads fill in defaults and call the main method. That
 * method converts world corners with relativeTo's worldToLocalMatrix and walks the hierarchy
 * recursively, widening a shared min and max. Clipped panels count as their own rectangle instead
 * of their content. Disabled panels are skipped, and so are inactive objects unless they are
 * requested. An empty result gives zero bounds at the origin.
 */
using System.Diagnostics;
using UnityEngine;

namespace LpClient.UIRevamped._Generic
{
    public class NGUIMathExtra
    {
        /// <summary>
        /// Only checks whether any direct child is activeSelf; if one is, the whole hierarchy is
        /// measured the usual way, with inactive parts excluded.
        /// </summary>
        public static Bounds CalculateRelativeWidgetBoundsActiveChildren(Transform trans)
        {
            foreach (Transform item in trans)
            {
                if (item.gameObject.activeSelf)
                {
                    return CalculateRelativeWidgetBounds(trans, trans, false);
                }
            }

            // With no active child, a fixed box centred at the origin, 2 units per side, is
            // returned instead of an empty one.
            return new Bounds(Vector3.zero, Vector3.one * 2);
        }

        public static Bounds CalculateRelativeWidgetBounds(Transform trans)
        {
            return CalculateRelativeWidgetBounds(trans, trans, false);
        }

        public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
        {
            return CalculateRelativeWidgetBounds(trans, trans, considerInactive);
        }

        public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
        {
            return CalculateRelativeWidgetBounds(relativeTo, content, false);
        }

        public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerParents = true)
        {
            // Find the relative bounds
            if (content != null && relativeTo != null)
            {
                bool isSet = false;
                // Maps world-space corners into relativeTo's local space.
                Matrix4x4 toLocal = relativeTo.worldToLocalMatrix;
                // Starts at the extremes so the first corner found replaces both.
                Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                // Starts with isRoot false, so a UIPanel on content itself is inspected too.
                CalculateRelativeWidgetBounds(content, considerInactive, false, ref toLocal, ref vMin, ref vMax, ref isSet, considerParents);

                if (isSet)
                {
                    // A zero-size box at vMin widened to vMax gives exactly the min-max box.
                    Bounds b = new Bounds(vMin, Vector3.zero);
                    b.Encapsulate(vMax);
                    return b;
                }
            }
            // Null arguments or no enabled widget found give a zero box at the origin.
            return new Bounds(Vector3.zero, Vector3.zero);
        }

        /// <summary>
        /// These debugger attributes make stepping skip over this recursion.
        /// </summary>
        [DebuggerHidden]
        [DebuggerStepThrough]
        static private void CalculateRelativeWidgetBounds(Transform content, bool considerInactive, bool isRoot, ref Matrix4x4 toLocal, ref Vector3 vMin, ref Vector3 vMax, ref bool isSet, bool considerParents)
        {
            if (content == null)
            {
                return;
            }
            // Returning here skips the whole subtree, not only this object.
            if (!considerInactive && !NGUITools.GetActive(content.gameObject))
            {
                return;
            }

            // isRoot true skips the panel lookup; every call shown passes false.
            UIPanel p = isRoot ? null : content.GetComponent<UIPanel>();
            // A disabled panel removes its whole subtree from the measurement.
            if (p != null && !p.enabled)
            {
                return;
            }

            // A clipping panel contributes its four clip corners, and its children are not
            // visited.
            if (p != null && p.clipping != UIDrawCall.Clipping.None)
            {
                Vector3[] corners = p.worldCorners;
                for (int j = 0; j < 4; ++j)
                {
                    // Each corner widens min and max per axis and marks the result as set.
                    Vector3 v = toLocal.MultiplyPoint3x4(corners[j]);
                    if (v.x > vMax.x)
                    {
                        vMax.x = v.x;
                    }
                    if (v.y > vMax.y)
                    {
                        vMax.y = v.y;
                    }
                    if (v.z > vMax.z)
                    {
                        vMax.z = v.z;
                    }
                    if (v.x < vMin.x)
                    {
                        vMin.x = v.x;
                    }
                    if (v.y < vMin.y)
                    {
                        vMin.y = v.y;
                    }
                    if (v.z < vMin.z)
                    {
                        vMin.z = v.z;
                    }
                    isSet = true;
                }
            }
            else
            {
                UIWidget w = content.GetComponent<UIWidget>();

                // A disabled widget adds nothing, but its children are still visited below.
                if (w != null && w.enabled)
                {
                    Vector3[] corners = w.worldCorners;

                    for (int j = 0; j < 4; ++j)
                    {
                        Vector3 v = toLocal.MultiplyPoint3x4(corners[j]);
                        if (v.x > vMax.x)
                        {
                            vMax.x = v.x;
                        }
                        if (v.y > vMax.y)
                        {
                            vMax.y = v.y;
                        }
                        if (v.z > vMax.z)
                        {
                            vMax.z = v.z;
                        }
                        if (v.x < vMin.x)
                        {
                            vMin.x = v.x;
                        }
                        if (v.y < vMin.y)
                        {
                            vMin.y = v.y;
                        }
                        if (v.z < vMin.z)
                        {
                            vMin.z = v.z;
                        }
                        isSet = true;
                    }

                    // With considerParents false, an enabled widget ends the walk at its own
                    // rectangle; the recursive calls pass true, so this applies only to the top
                    // content.
                    if (considerParents == false)
                    {
                        return;
                    }
                }

                // Children share the same matrix, min, max and isSet, so one box covers the whole
                // subtree.
                for (int i = 0, imax = content.childCount; i < imax; ++i)
                {
                    CalculateRelativeWidgetBounds(content.GetChild(i), considerInactive, false, ref toLocal, ref vMin, ref vMax, ref isSet, true);
                }
            }
        }
    }
}
