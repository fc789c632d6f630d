/*
 * Takes the same shape as the Specialized delegate, but the two are distinct types and are not
 * interchangeable.
 */
using PlatformSupport.Collections.Specialized;

namespace PlatformSupport.Collections.ObjectModel
{
    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
