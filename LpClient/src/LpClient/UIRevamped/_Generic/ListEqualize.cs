/*
 * Splits the object's widget width equally among its children, leaving a gap of Padding between
 * them and centring the row on the origin. OnEnable writes the cell width and start offset into a
 * ListEntries on the same object. Whenever the child count differs from the last one seen, Update
 * resizes and repositions each child widget itself.
 */
using UnityEngine;
using LpClient.GUI.Generic.CollectionEntries;

namespace LpClient.UIRevamped._Generic
{
    public class ListEqualize : MonoBehaviour
    {
        public float Padding;

        /// <summary>
        /// Starts at 0, so the first Update with any children performs the layout.
        /// </summary>
        private int _lastChildCount;
        private UIWidget _ownWidget;
        private float _cellWidth;
        private ListEntries _listEntries;

        public float CellWidth
        {
            get
            {
                return _cellWidth;
            }
            private set
            {
                _cellWidth = value;
            }
        }

        private void OnEnable()
        {
            if (_ownWidget == null)
            {
                _ownWidget = GetComponent<UIWidget>();
            }

            _listEntries = GetComponent<ListEntries>();

            // Needs a ListEntries and at least one child; e.g. width 600, padding 10 and 3
            // children give a cell width of (600 - 20) / 3 = 193.33.
            if (_listEntries != null && transform.childCount > 0)
            {
                // formula to get the new cellsize
                CellWidth = (_ownWidget.width - Padding * (transform.childCount - 1)) / transform.childCount;

                // Both the entry interval and the first entry's offset come from that width; in
                // the example the offset is -300 + 96.67 = -203.33.
                _listEntries.Interval.x = CellWidth;

                //this formula is to set the cells at the correct position in order to have the list centered
                _listEntries.startOffset.x = -(_ownWidget.width / 2) + CellWidth / 2;
            }
        }

        private void Update()
        {
            // Only a change in child count triggers a new layout; a change in width alone does
            // not.
            if (transform.childCount != _lastChildCount && _ownWidget != null)
            {
                // formula to get the new cellsize
                CellWidth = (_ownWidget.width - Padding * (transform.childCount - 1)) / transform.childCount;

                // Same first-cell centre as in OnEnable.
                float pos = -(_ownWidget.width / 2) + CellWidth / 2;
                float newPos = pos;

                foreach (Transform child in transform)
                {
                    UIWidget widget = child.GetComponent<UIWidget>();
                    if (widget != null)
                    {
                        // Children without a UIWidget are skipped and do not advance the position,
                        // though they still count in the division above.
                        widget.SetRect(newPos, -widget.height / 2, CellWidth, widget.height);
                        // Sets x to the cell centre and keeps the child's y and z.
                        widget.transform.localPosition = new Vector3(newPos, widget.transform.localPosition.y, widget.transform.localPosition.z);
                        // The next centre is one cell plus one gap further right: -203.33, 0 and
                        // 203.33 in the example.
                        newPos += CellWidth + Padding;
                    }
                }
                _lastChildCount = transform.childCount;
            }
        }
    }
}
