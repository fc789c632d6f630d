/*
 * Holds a station graphic's main and side renderers and its miscellaneous transforms, set in the
 * inspector.
 */
using UnityEngine;

namespace LpClient.BuildingSystem.StationGraphic
{
    public class BaseStationGraphicComponent : MonoBehaviour
    {
        public Renderer MainGraphic;
        public Renderer[] SideGraphics;
        public Transform[] MiscGraphics;
    }
}
