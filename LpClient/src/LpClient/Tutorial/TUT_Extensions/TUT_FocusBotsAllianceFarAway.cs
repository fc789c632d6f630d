/*
 * Constraint step whose enable does only the base work. It also defines a target position in the
 * own player's cluster and area at slot 253.
 */
using Common.Constants;
using CommonData;
using LpClient.GameEvents;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_FocusBotsAllianceFarAway : TutorialConstraintStep
    {
        /// <summary>
        /// Built new on each read from the own player's cluster and area.
        /// </summary>
        private GalaxyPositionData TargetPosition
        {
            get
            {
                return new GalaxyPositionData
                {
                    ClusterId = ClientCache.OwnPlayer.ClusterId,
                    AreaId = ClientCache.OwnPlayer.AreaId,
                    Slot = 253
                };
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }
    }
}
