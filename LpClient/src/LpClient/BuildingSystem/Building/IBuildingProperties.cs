/*
 * Holds the GameObject currently used as a building's graphics; the setter lets it be replaced.
 */
using UnityEngine;

namespace LpClient.BuildingSystem.Building
{
    public interface IBuildingProperties
    {
        GameObject CurrentGraphics { get; set; }
    }
}
