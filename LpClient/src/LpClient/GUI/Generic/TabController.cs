/*
 * One tab of a MultiTabController. ToggleSelected shows the active header and the content and
 * hides the inactive header, or does the reverse. SelectSelf asks the controller to deselect every
 * tab and then select this one. SetTabHeader writes one title into the labels of both headers.
 */
using LpClient.Utility;
using UnityEngine;

namespace LpClient.GUI.Generic
{
    public class TabController : MonoBehaviour
    {
        public Transform ActiveHeader;
        public Transform InactiveHeader;

        public MultiTabController multiTabController;

        public Transform TabContentContainer;

        
        public TabController()
		{
			
		}

        void Awake()
        {
            // When no controller is assigned, the first MultiTabController found on the parent or
            // its descendants is used, which includes siblings of this tab.
            if (multiTabController == null)
            {
                multiTabController = transform.parent.GetComponentInChildren<MultiTabController>();
            }
        }

        public void SelectSelf()
        {
            multiTabController.SelectTab(this);

        }

        /// <summary>
        /// Each of the three parts is optional and is skipped when unassigned.
        /// </summary>
        public void ToggleSelected(bool status)
        {
            if (ActiveHeader != null)
            {
                ActiveHeader.gameObject.SetState(status);
            }

            if (InactiveHeader != null)
            {
                InactiveHeader.gameObject.SetState(!status);
            }

            if (TabContentContainer != null)
            {
                TabContentContainer.gameObject.SetState(status);
            }
        }

		public void SetTabHeader(string text)
		{
            // Unlike ToggleSelected, this method needs both headers assigned, since it
            // dereferences both of them.
            var activeHeaderLabels = ActiveHeader.GetComponentsInChildren<UILabel>();
            var inactiveHeaderLabels = InactiveHeader.GetComponentsInChildren<UILabel>();

            foreach (var header in activeHeaderLabels)
            {
                header.text = text;
            }

            foreach (var header in inactiveHeaderLabels)
            {
                header.text = text;
            }

		}
    }
}
