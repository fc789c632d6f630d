/*
 * Tutorial variant of the building subscriber. It listens to the same building events but only
 * confirms each one locally by calling CallBack(true, BuildingCommon). It sends no server request
 * and logs no metrics. The three HandleEvent overloads are told apart by event type when each is
 * passed to AddListener or RemoveListener.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GameEvents.InheritedGameEvents.BuildingEvents;
using UnityEngine;

namespace LpClient.GameEvents.Subscribers
{
    public class BuildingManagementTutorialSubscriber : MonoBehaviour
    {
        /// <summary>
        /// Every listener here is paired with the same RemoveListener in OnDisable; the overloaded
        /// HandleEvent relies on the generic type argument to pick the right method group.
        /// </summary>
        private void OnEnable()
        {
            Events.AddListener<BuildingCreateConfirmEvent>(HandleBuildingCreateConfirmEvent);
            Events.AddListener<BuildingCreateSpendGemEvent>(HandleEvent);
            Events.AddListener<BuildingMoveConfirmEvent>(HandleBuildingMoveConfirmEvent);
            Events.AddListener<BuildingUpgradeConfirmEvent>(HandleBuildingUpgradeConfirmEvent);
            Events.AddListener<BuildingResourceCollectEvent>(HandleBuildingResourceCollect);
            Events.AddListener<BuildingUpgradeUseGemEvent>(HandleEvent);
            Events.AddListener<BuildingUpgradeInstantEvent>(HandleEvent);
            Events.AddListener<BuildingSpeedUpEvent>(HandleBuildingSpeedUpEvent);
        }

        private void OnDisable()
        {
            Events.RemoveListener<BuildingCreateConfirmEvent>(HandleBuildingCreateConfirmEvent);
            Events.RemoveListener<BuildingCreateSpendGemEvent>(HandleEvent);
            Events.RemoveListener<BuildingMoveConfirmEvent>(HandleBuildingMoveConfirmEvent);
            Events.RemoveListener<BuildingUpgradeConfirmEvent>(HandleBuildingUpgradeConfirmEvent);
            Events.RemoveListener<BuildingResourceCollectEvent>(HandleBuildingResourceCollect);
            Events.RemoveListener<BuildingUpgradeUseGemEvent>(HandleEvent);
            Events.RemoveListener<BuildingUpgradeInstantEvent>(HandleEvent);
            Events.RemoveListener<BuildingSpeedUpEvent>(HandleBuildingSpeedUpEvent);
        }

        private void HandleBuildingCreateConfirmEvent(BuildingCreateConfirmEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
        }

        private void HandleBuildingMoveConfirmEvent(BuildingMoveConfirmEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
        }

        private void HandleBuildingUpgradeConfirmEvent(BuildingUpgradeConfirmEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
        }

        private void HandleBuildingResourceCollect(BuildingResourceCollectEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
        }

        /// <summary>
        /// Confirms a gem-paid creation with true; the gem amount on the event is not read or sent.
        /// </summary>
        private void HandleEvent(BuildingCreateSpendGemEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
        }

        private void HandleEvent(BuildingUpgradeUseGemEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
        }

        /// <summary>
        /// Instant upgrades are confirmed without sending a timestamp or any request, so only the
        /// client-side callback runs.
        /// </summary>
        private void HandleEvent(BuildingUpgradeInstantEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
        }

        private void HandleBuildingSpeedUpEvent(BuildingSpeedUpEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
        }
    }
}
