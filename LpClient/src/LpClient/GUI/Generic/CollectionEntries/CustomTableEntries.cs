/*
 * Shows a collection inside a CustomTable. Every entry it creates gets a fixed integer key in
 * creation order. Shown entries are kept in SortedEntries and hidden ones in PoolQueue, both by
 * that key. Reuse always takes the lowest hidden key, so after a clear the same objects come back
 * in their original order for the table layout. DisplayCollection turns per-entry repositioning
 * off while filling and repositions once at the end. Later single additions reposition each time.
 */
using System.Collections.Generic;
using LpClient.UIRevamped._Generic;
using UnityEngine;

namespace LpClient.GUI.Generic.CollectionEntries
{
    public class CustomTableEntries : AbstractCollectionEntries
    {
        public CustomTable Table;

        [Header("Mode Toggles")]
        public bool AutoWidthEntries = false;
        public bool AutoAlternatColor = false;
        public Color[] AlternateColors;

        [Header("Optional field")]
        public ScrollViewButtonAttacher ScrollViewAttacher;

        protected int GeneratedCount;
        protected int LastIndex;

        /// <summary>
        /// Both lists use the creation number from GeneratedCount as key, and an entry sits in at
        /// most one of them.
        /// </summary>
        protected SortedList<int, SizeableTransform> PoolQueue = new SortedList<int, SizeableTransform>();
        protected SortedList<int, SizeableTransform> SortedEntries = new SortedList<int, SizeableTransform>();

        private UIWidget _widget;
        private bool _reposition;

        void Awake()
        {
            _widget = GetComponent<UIWidget>();
        }

        public override void DisplayCollection<T>(IEnumerable<T> data)
        {
            // Per-entry repositioning is off during the bulk fill, so the table is laid out once,
            // after all entries exist.
            _reposition = false;
            base.DisplayCollection(data);
            Table.Reposition(SortedEntries.Values);
            _reposition = true;
        }

        public override GameObject DisplayAdditional(object datum)
        {
            var sizeable = GetSizeableFromPool();

            if (AutoWidthEntries)
            {
                sizeable.UiWidget.width = _widget.width;
                sizeable.UiWidget.SetDirty();
            }

            if (AutoAlternatColor)
            {
                var background = sizeable.Transform.FindChild("Background");
                // Colouring needs exactly two colours and a child named Background; otherwise the
                // entry keeps its colour.
                if (AlternateColors.Length == 2 && background != null)
                {
                    // The index mixes the running index with the latest batch size. With
                    // TotalCount 3, entries 0, 1 and 2 get colours 1, 0 and 1. With an even batch
                    // size they start at colour 0.
                    var color = AlternateColors[((LastIndex + TotalCount) % 2)];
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

            // Counts entries since the last clear. RevolvingCustomTableEntries reads LastIndex - 1
            // as the index of the entry just added.
            LastIndex++;

            if (ScrollViewAttacher != null)
            {
                ScrollViewAttacher.AttachScrollViewDragButton(sizeable.Transform.gameObject);
            }

            var comp = sizeable.CollectionEntry;
            if (comp != null)
            {
                comp.DisplayData(datum);
            }

            if (_reposition)
            {
                Table.Reposition(SortedEntries.Values);
            }

            FireEntryCreatedEvent(sizeable.Transform.gameObject);
            return sizeable.Transform.gameObject;
        }

        public override void ClearEntries()
        {
            foreach (var pair in SortedEntries)
            {
                var sizeable = pair.Value;
                // Entries without an ICollectionEntry go back to PoolQueue only when
                // AllowNonCollectionEntryPool is set.
                if (sizeable.CollectionEntry != null || AllowNonCollectionEntryPool)
                {
                    sizeable.Transform.gameObject.SetActive(false);
                    PoolQueue.Add(pair.Key, pair.Value);
                }
            }
            SortedEntries.Clear();
            Entries.Clear();
            // Resetting LastIndex makes the alternating colours restart with the next fill.
            LastIndex = 0;
        }

        public override void InitialiazePool(int count)
        {
            for (int i = 0; i < count; i++)
            {
                CreateSizeable();
            }
            // The clear moves every created entry into PoolQueue, hidden and keyed by consecutive
            // creation numbers, together with any entries already shown.
            ClearEntries();
        }

        private SizeableTransform CreateSizeable()
        {
            // Entries are parented under the Table object, not under this component's object.
            var newGO = NGUITools.AddChild(Table.gameObject, EntryPrefab);

            var newEntry = new SizeableTransform
            {
                Transform = newGO.transform, CollectionEntry = newGO.GetComponent<ICollectionEntry>(),
                Sizeable = newGO.GetComponent<ISizeable>(), UiWidget = newGO.GetComponent<UIWidget>()
            };

            SortedEntries.Add(GeneratedCount, newEntry);
            GeneratedCount++;
            return newEntry;
        }

        private SizeableTransform GetSizeableFromPool()
        {
            SizeableTransform newEntry;
            if (PoolQueue != null && PoolQueue.Count > 0)
            {
                // Index 0 of a SortedList holds the lowest key, so the earliest-created hidden
                // entry is reused first.
                newEntry = PoolQueue.Values[0];
                SortedEntries.Add(PoolQueue.Keys[0], newEntry);
                PoolQueue.Remove(PoolQueue.Keys[0]);
                newEntry.Transform.gameObject.SetActive(true);
            }
            else
            {
                newEntry = CreateSizeable();
            }
            return newEntry;
        }

        /// <summary>
        /// Sends the base pool lookup to the keyed pool.
        /// </summary>
        protected override GameObject GetEntryFromPool()
        {
            var sizeable = GetSizeableFromPool();
            return sizeable.Transform.gameObject;
        }

        protected override void ClearPool()
        {
            foreach (var pair in PoolQueue)
            {
                NGUITools.Destroy(pair.Value.Transform.gameObject);
            }
            PoolQueue.Clear();
            // Key numbering restarts at zero once the pooled objects are destroyed.
            GeneratedCount = 0;
        }
    }
}
