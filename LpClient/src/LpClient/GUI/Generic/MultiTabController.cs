/*
 * Keeps one TabController selected at a time. Awake deselects every tab and then selects the
 * first, and SelectTab does the same for the tab it is given.
 */
using UnityEngine;

namespace LpClient.GUI.Generic
{
    public class MultiTabController : MonoBehaviour
    {
        public TabController[] tabs;
        
        public MultiTabController()
		{
			
		}

        void Awake()
        {
            foreach (var tabController in tabs)
            {
                tabController.ToggleSelected(false);
            }
            // tabs must hold at least one element here, or the indexing throws.
            tabs[0].ToggleSelected(true);
        }

        public void SelectTab(TabController tab)
        {
            foreach (var tabController in tabs)
            {
                tabController.ToggleSelected(false);
            }
            tab.ToggleSelected(true);
        }
    }
}
