/*
 * Asset type that holds an array of colours saved as project data.
 */
using UnityEngine;

namespace LpClient.BuildingSystem.Building
{
    public class ColorSchemeSetting : ScriptableObject
    {
        public Color[] ColorSets;
    }
}
