/*
 * Centres this object on its active direct child widgets, using the same position formula as the
 * base class. Unlike the base, it gathers those children anew on each recenter instead of using
 * the Rects array.
 */
using UnityEngine;

namespace LpClient.GUI.Generic.AutoScripts
{
    [ExecuteInEditMode]
    public class AutoCenterUIRectsChildren : AutoCenterUIRects
    {
        private int _lastCount;
        private UIRect[] _rects;

        public override void ReCenter()
        {
            // Passing false leaves out inactive children, so hidden entries add no width.
            _rects = transform.GetComponentsInChildren<UIRect>(false);
            // Positioning is skipped whenever the number of active rects found equals _lastCount.
            if (_rects.Length != _lastCount)
            {
                var width = 0f;
                for (int i = 0; i < _rects.Length; i++)
                {
                    if (_rects[i].transform != transform && _rects[i].transform.parent == transform)
                    {
                        if (_rects[i] is UIWidget)
                        {
                            width += (_rects[i] as UIWidget).width;
                        }
                    }
                }
                transform.localPosition = new Vector3(-width / 2f + Offset, transform.localPosition.y, transform.localPosition.z);
            }
        }
    }
}
