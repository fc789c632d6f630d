/*
 * Stretches this object's UIRect over the first UIRoot, in play and edit mode, by anchoring all
 * four sides to that root with zero offset. It checks on enable and every frame, but only
 * re-anchors when the first root differs from the last one handled.
 */
using UnityEngine;

namespace LpClient.GUI.Generic.AutoScripts
{
    [ExecuteInEditMode]
    public class AutoAnchorFillUI : MonoBehaviour
    {
        private Transform _lastRoot;

        void OnEnable()
        {
            FillUI();
        }

        void Update()
        {
            FillUI();
        }

        private void FillUI()
        {
            if (UIRoot.list != null && UIRoot.list.Count > 0)
            {
                var parent = UIRoot.list[0].transform;
                // Caching the root keeps the per-frame Update from resetting the anchors on every
                // frame.
                if (parent != _lastRoot)
                {
                    UIRect rect = GetComponent<UIRect>();
                    if (rect != null)
                    {
                        rect.leftAnchor.target = parent;
                        rect.leftAnchor.absolute = 0;
                        rect.rightAnchor.target = parent;
                        rect.rightAnchor.absolute = 0;
                        rect.bottomAnchor.target = parent;
                        rect.bottomAnchor.absolute = 0;
                        rect.topAnchor.target = parent;
                        rect.topAnchor.absolute = 0;

                        // The anchors are reset on the concrete widget or panel so that the new
                        // targets are applied.
                        if (rect is UIWidget)
                        {
                            (rect as UIWidget).ResetAndUpdateAnchors();
                        }

                        if (rect is UIPanel)
                        {
                            (rect as UIPanel).ResetAndUpdateAnchors();
                        }
                    }

                    // Recorded even when there is no UIRect, so the rect is not looked up again
                    // each frame until the root changes.
                    _lastRoot = parent;
                }
            }
        }
    }
}
