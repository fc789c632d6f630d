/*
 * Override for alliance shapes. Each time an alliance object finishes a shape update, the handler
 * checks whether it lies in the own player's cluster and area. If it does, its graphics and its
 * name and level are hidden.
 */
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using UnityEngine;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.Utility.Generic;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_OverrideAllianceGraphics : OverrideGalaxyObjectGraphicsStep
    {
        protected override GalaxyObjectShape ObjectShape
        {
            get
            {
                return SingletonMonoBehaviourSimple<GalaxyObjectShapeShifter>.Instance
                    .GetShapeShifter(GalaxyObjectType.Alliance);
            }
        }

        protected override void Override(GalaxyObject view)
        {
            // Matches on cluster and area index only, so any alliance object in the player's own
            // area is affected.
            if (view.Data.ClusterId == ClientCache.OwnPlayer.ClusterId && view.Data.AreaIndex == ClientCache.OwnPlayer.AreaId)
            {
                view.DisableGraphics();
                view.DisableNameAndLevel();
            }
        }
    }
}
