using System.Collections.Generic;
using System.Linq;

namespace XliffParser
{
    /// <summary>
    /// Represents the change between two versions of an Xliff file.
    /// </summary>
    public class UpdateResult
    {
        public UpdateResult(IEnumerable<string> addedItems, IEnumerable<string> removedItems, IEnumerable<string> updatedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
            UpdatedItems = updatedItems;
        }

        /// <summary>
        /// TransUnit ids between the new and old xliff file not found in the old xliff file.
        /// </summary>
        public IEnumerable<string> AddedItems { get; set; }

        /// <summary>
        /// TransUnit ids not found in the new xliff file but present in the old.
        /// </summary>
        public IEnumerable<string> RemovedItems { get; set; }

        /// <summary>
        /// TransUnit ids either source or target has changed between two xliff files.
        /// </summary>
        public IEnumerable<string> UpdatedItems { get; set; }

        /// <summary>
        /// Stops at the first non-empty sequence, so later sequences may never be enumerated.
        /// </summary>
        public bool Any()
        {
            return AddedItems.Any() || RemovedItems.Any() || UpdatedItems.Any();
        }
    }
}
