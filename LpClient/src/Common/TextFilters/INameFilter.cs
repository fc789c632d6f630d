/*
 * Checks a candidate name and returns Ok or a FilterErrorCode reason.
 */
namespace Common.TextFilters
{
    public interface INameFilter
    {
        FilterErrorCode CheckIfNameAllowed(string name);
    }
}
