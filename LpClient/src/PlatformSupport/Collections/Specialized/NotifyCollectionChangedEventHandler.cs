/*
 * Takes the sender and collection-change arguments; distinct from the ObjectModel delegate of the
 * same name.
 */
namespace PlatformSupport.Collections.Specialized
{
    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
