/*
 * Declares an empty class with no fields or methods.
 */
namespace LpClient.BuildingSystem.Building.BuildingComponents
{
    public class SpriteChangeDirectionEffect { }
}
