/*
 * Sets the Enveloper widget's width to the summed width of Container's children, in edit mode too.
 * It does this only when the child count differs from the count at the last resize.
 */
using UnityEngine;

namespace LpClient.GUI.Generic
{
    [ExecuteInEditMode]
    public class ContentEnveloper : MonoBehaviour
    {


        public Transform Container;
        private int _lastChildCount;

        public UIWidget Enveloper;

        [Header("Custom")]
        public bool UseCustomWidth;
        public int CustomWidth;

        public ContentEnveloper()
        {
            // A count of -1 is one no container can have, so the first Update sizes the widget
            // even when Container is empty.
            _lastChildCount = -1;
        }

        void Update()
        {
            // A child whose width changes is not noticed until the child count itself changes.
            if (Container != null && Enveloper != null && Container.childCount != _lastChildCount)
            {
                int totalSize = 0;
                foreach (Transform child in Container)
                {
                    // With UseCustomWidth, every child counts as CustomWidth, so 3 children at 120
                    // give 360. Without it, a child with no UIWidget adds nothing.
                    if(UseCustomWidth)
                    {
                        totalSize += CustomWidth;
                    }
                    else
                    {
                        var widget = child.GetComponent<UIWidget>();
                        if (widget != null)
                        {
                            totalSize += widget.width;
                        }
                    }
                    
                }

                Enveloper.width = totalSize;
                Enveloper.SetDirty();

                _lastChildCount = Container.childCount;
            }

        }
    }
}
