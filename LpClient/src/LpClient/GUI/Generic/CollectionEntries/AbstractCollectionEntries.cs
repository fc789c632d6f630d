/*
 * Base for components that show a collection as child objects built from EntryPrefab, reusing
 * hidden children kept in a stack pool. DisplayCollection hides the current entries, then adds
 * each datum through the abstract per-datum DisplayAdditional. The subclasses here take an object
 * from the pool there, fill it and fire the creation event. ClearEntries returns active entry
 * children to the pool, and ClearEntriesAndPool also destroys the pooled objects.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace LpClient.GUI.Generic.CollectionEntries
{
    public abstract class AbstractCollectionEntries : MonoBehaviour, ICollectionEntries
    {
        public delegate void EntryDelegate(GameObject entry);
        /// <summary>
        /// Starts with an empty handler, so firing it never needs a null check.
        /// </summary>
        public event EntryDelegate OnEntryCreation = a => { };

        public GameObject EntryPrefab;
        public bool AllowNonCollectionEntryPool = false;

        protected readonly List<GameObject> Entries = new List<GameObject>();
        protected readonly Stack<GameObject> Pool = new Stack<GameObject>();
        /// <summary>
        /// Holds the size of the latest batch passed to DisplayAdditional, not the number of
        /// entries shown.
        /// </summary>
        protected int TotalCount;

        public virtual void InitialiazePool(int count)
        {
            for (int i = 0; i < count; i++)
            {
                var newGO = NGUITools.AddChild(gameObject, EntryPrefab);
                // Pre-built entries start inactive and stay hidden until taken from the pool.
                newGO.gameObject.SetActive(false);
                Pool.Push(newGO.gameObject);
            }
        }

        public virtual void DisplayCollection<T>(IEnumerable<T> data)
        {
            ClearEntries();
            DisplayAdditional(data);
        }

        public virtual void DisplayAdditional<T>(IEnumerable<T> data)
        {
            if (data != null)
            {
                // Count() enumerates data once here and again in the loop, so data must yield the
                // same items both times.
                TotalCount = data.Count();
                foreach (var datum in data)
                {
                    var newEntry = DisplayAdditional(datum);
                    Entries.Add(newEntry);
                }
            }
        }

        public abstract GameObject DisplayAdditional(object datum);

        public virtual void ClearEntries()
        {
            // Only active children are pooled, so objects already in the pool are not pushed
            // twice.
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    // Children without an ICollectionEntry are left active and in place unless
                    // AllowNonCollectionEntryPool is set.
                    if (child.GetComponent<ICollectionEntry>() != null || AllowNonCollectionEntryPool)
                    {
                        child.gameObject.SetActive(false);
                        Pool.Push(child.gameObject);
                        Entries.Remove(child.gameObject);
                    }
                }
            }
        }

        public virtual void ClearEntriesAndPool()
        {
            ClearEntries();
            ClearPool();
        }

        public ICollectionEntry GetEntry(int index)
        {
            // A negative index or one past the end returns null instead of throwing.
            if (Entries.Count > index && index >= 0)
            {
                return Entries[index].GetComponent<ICollectionEntry>();
            }

            return null;
        }

        public IEnumerable<ICollectionEntry> GetEntries()
        {
            var entrys = new List<ICollectionEntry>();
            foreach (var entry in Entries)
            {
                entrys.Add(entry.GetComponent<ICollectionEntry>());
            }
            return entrys;
        }

        protected virtual GameObject GetEntryFromPool()
        {
            GameObject newEntry;
            // A pooled object is reactivated. When the pool is empty, a new child is made from
            // EntryPrefab under this object.
            if (Pool != null && Pool.Count > 0)
            {
                newEntry = Pool.Pop();
                newEntry.SetActive(true);
            }
            else
            {
                newEntry = NGUITools.AddChild(gameObject, EntryPrefab); 
            }

            return newEntry;
        }

        protected virtual void ClearPool()
        {
            foreach (var obj in Pool)
            {
                NGUITools.Destroy(obj);
            }

            Pool.Clear();
        }

        protected void FireEntryCreatedEvent(GameObject entry)
        {
            OnEntryCreation(entry);
        }
    }
}
