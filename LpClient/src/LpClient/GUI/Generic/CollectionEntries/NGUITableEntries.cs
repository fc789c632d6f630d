/*
 * Shows data items as rows under an NGUI UITable, reusing hidden rows rather than destroying them.
 * DisplayCollection clears and then adds each datum. Each add takes a pooled row or a new prefab
 * instance, optionally matches its width, calls the subclass hook, passes the datum to the row's
 * ICollectionEntry, tints its background, attaches scroll dragging and raises the creation event.
 * ClearEntries hides rows and pushes them onto _pool, and ClearPool destroys what is pooled.
 */
using System.Collections.Generic;
using LpClient.UIRevamped._Generic;
using UnityEngine;

namespace LpClient.GUI.Generic.CollectionEntries
{
    /// <summary>
    /// Delegates layout to an NGUI UITable. It uses its own _entries and _pool instead of the base
    /// fields.
    /// </summary>
    public class NGUITableEntries : AbstractCollectionEntries
    {
        public UITable Table;

        [Header("Mode Toggles")]
        public bool AutoWidthEntries = false;
        public bool AutoAlternatColor = false;
        /// <summary>
        /// Tinting happens only when this array has exactly two colours; any other length skips it.
        /// </summary>
        public Color[] AlternateColors;

        [Header("Optional field")]
        public ScrollViewButtonAttacher ScrollViewAttacher;

        private List<GameObject> _entries = new List<GameObject>();
        private Stack<GameObject> _pool = new Stack<GameObject>();
        /// <summary>
        /// Counts rows added since the last ClearEntries and picks the tint, e.g. the third row has
        /// index 2, and 2 % 2 = 0 gives colour 0.
        /// </summary>
        private int _lastIndex;

        void Update()
        {
            // Asks the table to reposition every frame, whether or not anything changed.
            SignalUpdateTable();
        }

        public override void DisplayCollection<T>(IEnumerable<T> data)
        {
            // Clearing first returns the current rows to the pool, so the adds that follow reuse
            // them before instantiating anything.
            ClearEntries();
            DisplayAdditional(data);
        }

        public override void DisplayAdditional<T>(IEnumerable<T> data)
        {
            if (data != null)
            {
                foreach (var datum in data)
                {
                    // Unlike the base, TotalCount and the base Entries list are not updated.
                    DisplayAdditional(datum);
                }
            }
        }

        public override GameObject DisplayAdditional(object datum)
        {
            var newEntry = GetEntryFromPool();

            if (AutoWidthEntries)
            {
                // The width comes from the UIWidget on this component's own object, and SetDirty
                // makes NGUI rebuild the row with it.
                newEntry.GetComponent<UIWidget>().width = GetComponent<UIWidget>().width;
                newEntry.GetComponent<UIWidget>().SetDirty();
            }

            // The hook runs before DisplayData, so whatever a subclass sets here is already in
            // place when the row shows its datum.
            SetPropertiesOnEntry(newEntry);

            var comp = newEntry.GetComponent<ICollectionEntry>();
            if (comp != null)
            {
                comp.DisplayData(datum);
            }

            if (AutoAlternatColor)
            {
                // Only a direct child named "Background" is tinted, on both its UISprite and its
                // UI2DSprite when present.
                var background = newEntry.transform.FindChild("Background");
                if (AlternateColors.Length == 2 && background != null)
                {
                    // The colour alternates by index since the last clear, starting at colour 0.
                    var color = AlternateColors[_lastIndex % 2];
                    var sprite = background.GetComponent<UISprite>();
                    if (sprite != null)
                    {
                        sprite.color = color;
                    }
                    var sprite2d = background.GetComponent<UI2DSprite>();
                    if (sprite2d != null)
                    {
                        sprite2d.color = color;
                    }
                }
            }

            _entries.Add(newEntry);
            _lastIndex++;


            if (ScrollViewAttacher != null)
            {
                ScrollViewAttacher.AttachScrollViewDragButton(newEntry);
            }
            
            // The event fires after data, colour and scroll dragging are applied.
            FireEntryCreatedEvent(newEntry);
            return newEntry;
        }

        /// <summary>
        /// Empty by default; subclasses override it to adjust each row.
        /// </summary>
        protected virtual void SetPropertiesOnEntry(GameObject entry)
        {
            
        }

        public override void ClearEntries()
        {
            // This iterates the table's direct children, where new entries are created
            // under Table.gameObject.
            foreach (Transform child in Table.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    if (child.GetComponent<ICollectionEntry>() != null)
                    {
                        child.gameObject.SetActive(false);
                        // The pool is a stack, so the last row hidden is the first one reused.
                        _pool.Push(child.gameObject);    
                    }
                }
            }
            _lastIndex = 0;
        }

        public override void ClearEntriesAndPool()
        {
            ClearEntries();
            ClearPool();
        }

        public void SignalUpdateTable()
        {
            // Setting repositionNow makes UITable lay out its children again.
            Table.repositionNow = true;
        }

        protected override GameObject GetEntryFromPool()
        {
            GameObject newEntry;
            if (_pool != null && _pool.Count > 0)
            {
                newEntry = _pool.Pop();
                // A pooled row was never moved off the table, so activating it is enough to show
                // it again.
                newEntry.SetActive(true);
            }
            else
            {
                // Instantiates EntryPrefab as a child of the table so UITable lays it out.
                newEntry = NGUITools.AddChild(Table.gameObject, EntryPrefab);
            }
            return newEntry;
        }

        protected override void ClearPool()
        {
            // Only pooled, hidden rows are destroyed; active rows stay.
            foreach (var obj in _pool)
            {
                GameObject.Destroy(obj.gameObject);
            }
            _pool.Clear();
        }
    }
}
