/*
 * Declares a CollectionChanged event; its type resolves to the ObjectModel delegate, since names
 * in the enclosing namespace win over the using import.
 */
using PlatformSupport.Collections.Specialized;

namespace PlatformSupport.Collections.ObjectModel
{
    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
