/*
 * Builds UI entries from data sequences, either as a new collection or appended to the shown one.
 * It also clears entries and returns them by index or all together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.GUI.Generic.CollectionEntries
{
    public interface ICollectionEntries
    {
        void DisplayCollection<T>(IEnumerable<T> data);
        void DisplayAdditional<T>(IEnumerable<T> data);
        GameObject DisplayAdditional(object datum);
        void ClearEntries();
        ICollectionEntry GetEntry(int index);
        IEnumerable<ICollectionEntry> GetEntries();
    }
}
