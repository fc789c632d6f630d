/*
 * Makes buttons in newly created list or table entries forward drags to a scroll view. On enable
 * it subscribes to entry creation on whichever of ListEntries and CustomTableEntries is set. For
 * each new entry it resolves the scroll view, then gives every UIButton in the entry, and any
 * DisabledState child under one, a UIDragScrollView pointing at that scroll view.
 */
using LpClient.GUI.Generic.CollectionEntries;
using UnityEngine;

namespace LpClient.UIRevamped._Generic
{
    /// <summary>
    /// Attaches the scrollview drag function to a button.
    /// </summary>
    public class ScrollViewButtonAttacher : MonoBehaviour
    {
        public UIScrollView ScrollView;
        public ListEntries Entries;
        public CustomTableEntries CustomTableEntries;
        
        /// <summary>
        /// Subscription happens on every enable.
        /// </summary>
        private void OnEnable()
        {
            if (Entries != null)
            {
                Entries.OnEntryCreation += AttachScrollViewDragButton;
            }

            if (CustomTableEntries != null)
            {
                CustomTableEntries.OnEntryCreation += AttachScrollViewDragButton;
            }
        }

        public void AttachScrollViewDragButton(GameObject obj)
        {
            // Without an assigned scroll view the parent is searched, then the grandparent; one
            // that is found stays in the field for later entries.
            if (ScrollView == null)
            {
                ScrollView = transform.parent.GetComponent<UIScrollView>();
            }

            if (ScrollView == null)
            {
                ScrollView = transform.parent.parent.GetComponent<UIScrollView>();
            }

            // If none is found, the entry is left unchanged.
            if (ScrollView != null)
            {
                AttachScrollViewDragButton(obj, ScrollView);
            }
        }

        public void AttachScrollViewDragButton(GameObject obj, UIScrollView scrollView)
        {
            // Passing true includes buttons on inactive objects, so entries that start hidden
            // still get drag support.
            UIButton[] buttons = obj.GetComponentsInChildren<UIButton>(true);
            foreach (UIButton button in buttons)
            {
                if (button != null && scrollView != null)
                {
                    AttachScrollViewDrag(button.gameObject, scrollView);
                    // A child named DisabledState under a button also receives its own drag
                    // component.
                    Transform disabled = button.transform.FindChild("DisabledState");
                    if (disabled != null)
                    {
                        AttachScrollViewDrag(disabled.gameObject, scrollView);
                    }
                }
            }
        }

        public void AttachScrollViewDrag(GameObject o, UIScrollView scrollView)
        {
            // An existing UIDragScrollView is reused and only retargeted, so repeated calls never
            // stack components.
            UIDragScrollView dragButton = o.GetComponent<UIDragScrollView>();
            if (dragButton == null)
            {
                dragButton = o.AddComponent<UIDragScrollView>();
            }
            dragButton.scrollView = scrollView;
        }
    }
}
