using System;
using LpClient.UIRevamped._Generic;
using UnityEngine;

namespace LpClient.UIRevamped
{
    /// <summary>
    /// Use this class to expand/collapse content. Add to a big frame.
    /// 
    ///  1. On item selection, call Reset on this class and pass a delegate to call after an animation finishes. For example:
    ///         ToggleExpand.Reset(DisplayAffordablePrimes);
    ///             
    ///  2. Use the Toggle() method to expand/collapse. Only call this if we're not doing a reset in #1
    /// </summary>
    public class ToggleExpand : MonoBehaviour
    {
        public UIWidget TweenExpandTarget;
        public Transform ContentContainer;
        public TweenHeight HeightTweener;
        public TweenRotation RotationTweener;

        // Don't check this in as true, it is only here because the boost does weird things with the grid
        public bool ManuallyCalculateHeight;

        [Header("Padding")]
        public int HeightPadding;

        /// <summary>
        /// Starts collapsed; the collapsed height is read from the target widget in Awake.
        /// </summary>
        private bool _isExpanded;
        private int _fullHeight;
        private int _collapsedHeight;

        public event Action OnExpand = () => { };
        public event Action OnCollapse = () => { };

        private void Awake()
        {
            _collapsedHeight = TweenExpandTarget.height;
        }

        /// <summary>
        /// Will animate to the expanded position first and then fire the delegate passed in which contains the reset commands
        /// </summary>
        /// <param name="onDone">Delegate to fire after the toggle</param>
        public void Reset(Action onDone)
        {
            if (_isExpanded)
            {
                Toggle();
                var animationDelegate = new EventDelegate(() =>
                {
                    onDone();
                });
                // Toggle cleared the tweener's finish callbacks before playing in reverse, so
                // onDone is added afterwards and runs when the collapse ends.
                HeightTweener.AddOnFinished(animationDelegate);
            }
            else
            {
                onDone();
            }
        }

        /// <summary>
        /// Collapses or expands the inspection panel
        /// </summary>
        public void Toggle()
        {
            // Drops a pending Reset callback, so a manual toggle during a reset cancels that
            // onDone.
            HeightTweener.onFinished.Clear();

            if (!ManuallyCalculateHeight)
            {
                CalculateFullHeight();
            }

            if (!_isExpanded)
            {
                HeightTweener.PlayForward();
                RotationTweener.PlayForward();
                OnExpand();
            }
            else
            {
                HeightTweener.PlayReverse();
                RotationTweener.PlayReverse();
                OnCollapse();
            }

            _isExpanded = !_isExpanded;
        }

        public void CalculateFullHeight()
        {
            // The full height is twice the content's half-height plus padding. For example,
            // extents.y of 120 with padding 10 gives 250.
            _fullHeight = (int)(NGUIMathExtra.CalculateRelativeWidgetBounds(ContentContainer).extents.y * 2.0f + HeightPadding);

            HeightTweener.from = _collapsedHeight;
            HeightTweener.to = _fullHeight;
        }
    }
}
