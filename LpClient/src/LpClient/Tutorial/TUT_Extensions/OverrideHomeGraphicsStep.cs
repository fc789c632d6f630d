/*
 * Override for the player shape shifter. Each time a player-type galaxy object finishes a shape
 * update, the handler checks whether the object is the local player's own home. If it is, its
 * name, level and indicator graphic are hidden.
 */
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GameEvents;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class OverrideHomeGraphicsStep : OverrideGalaxyObjectGraphicsStep
    {
        protected override GalaxyObjectShape ObjectShape
        {
            get
            {
                return SingletonMonoBehaviourSimple<GalaxyObjectShapeShifter>.Instance
                    .GetShapeShifter(GalaxyObjectType.Player);
            }
        }

        protected override void Override(GalaxyObject view)
        {
            // Matches on TargetId against the own player's id, so other players' homes keep their
            // graphics.
            if (view.Data.TargetId == ClientCache.OwnPlayer.Id)
            {
                view.DisableNameAndLevel();
                view.DeActivateIndicatorGraphic();
            }
        }
    }
}
