// Stand-in for PlatformSupport's NotifyCollectionChangedEventArgs (a Unity port of
// System.Collections.Specialized), the argument of the library's own change-event delegates.
namespace PlatformSupport.Collections.Specialized
{
    public class NotifyCollectionChangedEventArgs : System.EventArgs
    {
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action)
        {
            Action = action;
        }

        public NotifyCollectionChangedAction Action { get; private set; }
    }
}
