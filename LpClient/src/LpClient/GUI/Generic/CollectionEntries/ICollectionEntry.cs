/*
 * Single UI entry that renders whatever data object it is given.
 */
namespace LpClient.GUI.Generic.CollectionEntries
{
    public interface ICollectionEntry
    {
        void DisplayData(object o);
    }
}
