/*
 * Extension methods on GalaxyPositionData: one copies a map position into a new object, and the
 * other compares two positions field by field. A position is identified by its cluster, area and
 * slot together, and neither method reads anything else.
 */
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Enum;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GalaxyMap.UI;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.UIRevamped.Relic;
using UnityEngine;
using Assets.UnityPackages.Common.Logic;
using Common.Logic;
using LpClient.Event;

namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
    public static class GalaxyPositionDataExtension
    {
        /// <summary>
        /// Copies cluster, area and slot into a new instance; null in gives null out.
        /// </summary>
        public static GalaxyPositionData MakeDeepCopy(this GalaxyPositionData t)
        {
            if (t == null)
            {
                return null;
            }

            // The result is a new object, so setting a field on the copy later leaves the source
            // position unchanged.
            return new GalaxyPositionData
            {
                ClusterId = t.ClusterId,
                AreaId = t.AreaId,
                Slot = t.Slot
            };

        }

        public static bool IsSameCoordinate(this GalaxyPositionData data1, GalaxyPositionData data2)
        {
            // Null on either side is never a match, even if both are null.
            if (data1 == null || data2 == null)
            {
                return false;
            }

            // All three fields must match. For example, the same cluster and area with slots 3 and
            // 4 give false.
            return data1.ClusterId == data2.ClusterId
                && data1.AreaId == data2.AreaId
                && data1.Slot == data2.Slot;
        }
    }
}
