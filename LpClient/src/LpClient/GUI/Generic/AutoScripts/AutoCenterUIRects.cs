/*
 * Centres a row of NGUI rects on the x axis, in play and edit mode. Every frame it places this
 * object at minus half of their summed widths, plus Offset. When no rects are assigned, Awake
 * collects the direct children that carry a UIRect.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.GUI.Generic.AutoScripts
{
    [ExecuteInEditMode]
    public class AutoCenterUIRects : MonoBehaviour
    {
        public UIRect[] Rects;
        public float Offset;

        protected virtual void Awake()
        {
            if (Rects == null || Rects.Length == 0)
            {
                Rects = GatherRectsFromChildren();
            }
        }

        protected virtual void Update()
        {
            ReCenter();
        }

        protected virtual UIRect[] GatherRectsFromChildren()
        {
            var rects = transform.GetComponentsInChildren<UIRect>();
            var resultRects = new List<UIRect>();
            foreach (var rect in rects)
            {
                // GetComponentsInChildren also returns this object and deeper descendants, so only
                // direct children are kept.
                if (rect.transform != transform && rect.transform.parent == transform)
                {
                    resultRects.Add(rect);
                }
            }
            return resultRects.ToArray();
        }

        public virtual void ReCenter()
        {
            var width = 0f;
            for (int i = 0; i < Rects.Length; i++)
            {
                // Rects that are not widgets, such as panels, add no width.
                if (Rects[i] is UIWidget)
                {
                    width += (Rects[i] as UIWidget).width;
                }
            }
            // For example, widths 100 and 60 with Offset 10 give x = -70.
            transform.localPosition = new Vector3(-width / 2f + Offset, transform.localPosition.y, transform.localPosition.z);
        }
    }
}
