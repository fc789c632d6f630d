/*
 * Abstract base whose subclasses start their own fetch through StartFetch.
 */
namespace LpClient.RequestAggregator
{
    public abstract class RequestWrapper
    {
        public abstract void StartFetch();
    }
}
