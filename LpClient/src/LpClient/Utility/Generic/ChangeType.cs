/*
 * Marks whether a change is a direct amount or a percentage.
 */
namespace LpClient.Utility.Generic
{
    public enum ChangeType
    {
        Direct,
        Percentage
    }
}
