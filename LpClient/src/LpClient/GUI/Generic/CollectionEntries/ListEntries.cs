/*
 * Lays out collection entries at fixed steps. Each new entry goes at NextPos, which starts at
 * startOffset and advances by Interval. With AutoShiftPosition on, the container moves by Interval
 * once before a batch and back by Interval for each entry. Clearing restores the position saved on
 * Awake or on the latest enable. The shown entries' ICollectionEntry components are kept for
 * GetAllEntries, and background colours alternate by position.
 */
using System.Collections.Generic;
using LpClient.UIRevamped._Generic;
using UnityEngine;

namespace LpClient.GUI.Generic.CollectionEntries
{
    public class ListEntries : AbstractCollectionEntries
    {
        /// <summary>
        /// Starts with an empty handler, so OnEnable can raise it without a null check.
        /// </summary>
        public event System.Action OnEnabled = () => { };

        public Vector3 startOffset = Vector3.zero;
        public Vector3 Interval;

        [Header("Mode Toggles")]
        public bool AutoWidthEntries = false;
        public bool AutoShiftPosition = false;
        public bool AutoAlternatColor = false;
        public Color[] AlternateColors;

        [Header("Optional field")]
        public ScrollViewButtonAttacher ScrollViewAttacher;

        protected readonly List<ICollectionEntry> ShowingEntries = new List<ICollectionEntry>();
        protected Vector3 NextPos;

        private Vector3 _originPosition;
        private int _lastIndex;

        void Awake()
        {
            _originPosition = transform.localPosition;
        }

        void OnEnable()
        {
            // Re-read on every enable, so a clear restores wherever the container sat when it was
            // last enabled.
            _originPosition = transform.localPosition;
            OnEnabled();
        }

        public override void DisplayCollection<T>(IEnumerable<T> data)
        {
            // Setting NextPos here, together with the reset in ClearEntries, makes the first entry
            // land at startOffset.
            NextPos = startOffset;
            base.DisplayCollection(data);
        }

        public override void DisplayAdditional<T>(IEnumerable<T> data)
        {
            if (data != null)
            {
                if (AutoShiftPosition)
                {
                    // With n entries, a batch moves the container by (1 − n) × Interval in total.
                    // For example, Interval (0,−40,0) and 3 entries give a shift of (0,80,0).
                    transform.localPosition += Interval;
                }

                base.DisplayAdditional(data);
            }
        }

        public override GameObject DisplayAdditional(object datum)
        {
            var newEntry = GetEntryFromPool();

            newEntry.transform.localPosition = NextPos;

            if (AutoWidthEntries)
            {
                // When AutoWidthEntries is on, both the entry and this object must carry a
                // UIWidget.
                newEntry.GetComponent<UIWidget>().width = GetComponent<UIWidget>().width;
                newEntry.GetComponent<UIWidget>().SetDirty();
            }
            
            // Hook for subclasses; it runs before the entry shows its data.
            SetPropertiesOnEntry(newEntry);

            var comp = newEntry.GetComponent<ICollectionEntry>();
            if (comp != null)
            {
                comp.DisplayData(datum);
            }

            if (AutoShiftPosition)
            {
                transform.localPosition -= Interval;
            }

            if (AutoAlternatColor)
            {
                var background = newEntry.transform.FindChild("Background");
                // Needs exactly two colours and a child named Background. The first entry after a
                // clear gets colour 0, the second colour 1, and so on.
                if (AlternateColors.Length == 2 && background != null)
                {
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

            Entries.Add(newEntry);
            // Added even when comp is null, so GetAllEntries can yield null for entries without an
            // ICollectionEntry.
            ShowingEntries.Add(comp);


            _lastIndex++;

            NextPos += Interval;

            if (ScrollViewAttacher != null)
            {
                ScrollViewAttacher.AttachScrollViewDragButton(newEntry);
            }

            FireEntryCreatedEvent(newEntry);
            return newEntry;
        }

        protected virtual void SetPropertiesOnEntry(GameObject entry)
        {

        }

        public override void ClearEntries()
        {
            // The base hides and pools the active entry children. The shown list, container
            // position, NextPos and colour index are then reset.
            base.ClearEntries();

            ShowingEntries.Clear();
            if (AutoShiftPosition)
            {
                transform.localPosition = _originPosition;
            }

            NextPos = startOffset;
            _lastIndex = 0;
        }

        public IEnumerable<ICollectionEntry> GetAllEntries()
        {
            return ShowingEntries;
        }
    }
}
