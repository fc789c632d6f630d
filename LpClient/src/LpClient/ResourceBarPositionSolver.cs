/*
 * Remembers where each currency's resource bar sits on screen, so other code can look up the
 * position for a currency. While enabled it polls once per second and rebuilds the position table
 * from the displayer's entries when their count differs from _lastCount. GetPosition answers from
 * that table and falls back to the gem container for gems.
 */
using System.Collections.Generic;
using System.Linq;
using CommonData.TypeEnums;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.UIRevamped;
using ResourceBar = LpClient.UIRevamped.ResourceBar;
using UnityEngine;

namespace LpClient
{
    public class ResourceBarPositionSolver : MonoBehaviour
    {
        /// <summary>
        /// Reassigned in Awake, OnEnable and every poll, so callers reach the most recently active
        /// instance.
        /// </summary>
        public static ResourceBarPositionSolver Instance;
        private ResourceInfoDisplayer _resourceInfoDisplayer;
        private int _lastCount = -1;
        private Dictionary<CurrencyType, Vector3> _lastPositions = new Dictionary<CurrencyType, Vector3>();
        public float OffsetX = -3f;

        private void Awake()
        {
            Instance = this;
            _resourceInfoDisplayer = GetComponent<ResourceInfoDisplayer>();
        }

        void OnEnable()
        {
            Instance = this;
            InvokeRepeating("CheckPositions", 0, 1);
        }

        private void OnDisable()
        {
            CancelInvoke();
        }

        void CheckPositions()
        {
            Instance = this;
            if (_resourceInfoDisplayer.ResourceBarsEntries.GetAllEntries().Count() != _lastCount)
            {
                UpdatePositions(_resourceInfoDisplayer.ResourceBarsEntries.GetAllEntries());
            }
        }

        private void UpdatePositions(IEnumerable<ICollectionEntry> entries)
        {
            // A null or empty entry list leaves the previous positions in place. Each entry must
            // be a ResourceBarEntry, and two entries with the same currency type would make Add
            // throw.
            if (entries != null && entries.Any())
            {
                _lastPositions.Clear();
                foreach (var entry in entries)
                {
                    var typedEntry = (ResourceBar.ResourceBarEntry) entry;
                    _lastPositions.Add(typedEntry.Data.CurrencyInfoData.Type, typedEntry.transform.position);
                }
            }
        }

        /// <summary>
        /// Stored Vector3 positions are returned as Vector2, dropping z. A currency with no bar
        /// throws ArgumentException unless it is Gem.
        /// </summary>
        public Vector2 GetPosition(CurrencyType currencyType)
        {
            if (_lastPositions.ContainsKey(currencyType))
            {
                return _lastPositions[currencyType];
            }
            if (currencyType == CurrencyType.Gem)
            {
                return _resourceInfoDisplayer.GemAmountContainer.position;
            }
            throw new System.ArgumentException("Could not find resource bar for " + currencyType);
        }
    }
}
