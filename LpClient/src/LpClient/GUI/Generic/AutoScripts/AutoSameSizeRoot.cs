/*
 * Keeps this object's widget as tall as the first UIRoot's manual height, with a width that
 * follows the screen's aspect ratio. The size is checked every frame, in play and edit mode.
 */
using UnityEngine;

namespace LpClient.GUI.Generic.AutoScripts
{
    [ExecuteInEditMode]
    public class AutoSameSizeRoot : MonoBehaviour
    {
        /// <summary>
        /// Height changes of this many units or fewer are ignored.
        /// </summary>
        public const float DEADZONE = 2f;

        #region privateVariables
        private int _lastHeight;
        private UIWidget _uiWidget;

        private UIRoot _root
        {
            get
            {
                if(UIRoot.list != null && UIRoot.list.Count > 0)
                {
                    return UIRoot.list[0];
                }
                return null;
            }
        }
        #endregion

        #region unityMethods

        void Awake()
        {
            _uiWidget = GetComponent<UIWidget>();
        }

        void Update()
        {
            ResizeFollowUI();
        }
        #endregion
        #region Method

        private void ResizeFollowUI()
        {
            if (_root != null)
            {
                // Compares against the last applied height. Because that starts at zero, the first
                // check resizes whenever the root height exceeds two.
                if(Mathf.Abs(_root.manualHeight - _lastHeight) > DEADZONE )
                {
                    // Recorded even when there is no widget, so the resize is not retried every
                    // frame.
                    _lastHeight = _root.manualHeight;
                    if (_uiWidget != null)
                    {
                        _uiWidget.height = _root.manualHeight;
                        // Uses integer arithmetic with the product taken before dividing: height
                        // 1080 on a 1920x1080 screen gives width 1920.
                        _uiWidget.width = _root.manualHeight *Screen.width / Screen.height;
                        _uiWidget.SetDirty();
                    }
                }                
            }
        }
        #endregion
    }
}
