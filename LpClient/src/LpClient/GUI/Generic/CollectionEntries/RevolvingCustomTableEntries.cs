/*
 * Extends the keyed table so that only entries near the scroll view's visible window stay active.
 * Each added entry's height is recorded under its index, and the heights are summed in index order
 * to find where each entry starts. Entries that start inside the window, widened by ViewRange
 * window sizes on each side, are shown and the rest are hidden. Visibility is recomputed after
 * each addition and whenever the clip offset moves by more than DEAD_ZONE.
 */
using System.Collections.Generic;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.GUI.Generic.CollectionEntries
{
    public class RevolvingCustomTableEntries : CustomTableEntries
    {
        public UIScrollView ScrollView;
        public float ViewRange = 1f;

        private const float DEAD_ZONE = 10f;

        private bool _isScrolling = false;

        private float _lastOffset = 0f;

        private SortedList<int, float> DataObjSize = new SortedList<int, float>();

        void Update()
        {
            if (_isScrolling || Mathf.Abs(_lastOffset - ScrollView.panel.clipOffset.y) > DEAD_ZONE)
            {
                DisplayCurrent();
                _lastOffset = ScrollView.panel.clipOffset.y;
            }
        }

        public override GameObject DisplayAdditional(object datum)
        {
            var entry = base.DisplayAdditional(datum);
            var sizeable = entry.GetComponent<ISizeable>();

            if (sizeable != null)
            {
                // The existing height is overwritten when this index was filled before, so a
                // refill does not add a duplicate key.
                if (DataObjSize.ContainsKey(LastIndex - 1))
                {
                    DataObjSize[LastIndex - 1] = sizeable.GetSize().y;
                }
                else
                {
                    DataObjSize.Add(LastIndex - 1, sizeable.GetSize().y);
                }
            }

          
            DisplayCurrent();

            return entry;
        }

        void DisplayCurrent()
        {
            var panel = ScrollView.panel ?? ScrollView.GetComponent<UIPanel>();
            // The clip offset's y is negated to give the scroll position, and the panel window
            // height gives the scope.
            DisplayCurrent(-panel.clipOffset.y, panel.GetWindowSize().y);
        }

        void DisplayCurrent(float offset, float scopeSize)
        {
            var dataObjsToShow = GetShouldBeShowing(offset, scopeSize, ViewRange);
            foreach (var pair in SortedEntries)
            {
                pair.Value.Transform.SetState(dataObjsToShow.Contains(pair.Key));
            }
        }

        List<int> GetShouldBeShowing(float offset, float viewScope, float viewRange)
        {
            var currentHeight = 0f;
            var shouldDisplay = new List<int>();
            foreach (var pair in DataObjSize)
            {
                // With offset 500, window 400 and ViewRange 1, entries starting between 100 and
                // 1300 (exclusive) are shown. The height is added after the test, so each entry is
                // tested at its start.
                if (currentHeight > offset - viewScope * viewRange && currentHeight < offset + viewScope + viewScope * viewRange)
                {
                    shouldDisplay.Add(pair.Key);
                }
                currentHeight += pair.Value;
            }

            return shouldDisplay;
        }

        public override void ClearEntries()
        {
            base.ClearEntries();
            // Heights are dropped together with the entries, so the next fill starts summing from
            // zero.
            DataObjSize.Clear();
        }
    }
}
