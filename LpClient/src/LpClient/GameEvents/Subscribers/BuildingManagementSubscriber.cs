/*
 * Handles building create, move, upgrade, collect, instant-complete and speed-up events by
 * confirming them on the client first and then sending a Photon operation. Every handler calls the
 * event's CallBack with true before the request goes out, so the UI proceeds without waiting for
 * the server. Reply lambdas ignore the result code. They only record metrics through the two
 * static helpers, except resource collection, which forwards the gather result to the event. Move
 * events have a second listener that logs how far a collector sits from the asteroid ring.
 */
using System;
using Common.Logic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Metrics;
using LpClient.GameEvents.InheritedGameEvents.BuildingEvents;
using UnityEngine;

namespace LpClient.GameEvents.Subscribers
{
    public class BuildingManagementSubscriber : MonoBehaviour
    {
        private void OnEnable()
        {
            Events.AddListener<BuildingCreateConfirmEvent>(HandleBuildingCreateConfirmEvent);
            Events.AddListener<BuildingCreateSpendGemEvent>(HandleBuildingCreateSpendGemEvent);
            Events.AddListener<BuildingMoveConfirmEvent>(HandleBuildingMoveConfirmEvent);
            Events.AddListener<BuildingUpgradeConfirmEvent>(HandleBuildingUpgradeConfirmEvent);
            Events.AddListener<BuildingResourceCollectEvent>(HandleBuildingResourceCollect);
            Events.AddListener<BuildingUpgradeUseGemEvent>(HandleBuildingUpgradeUseGemEvent);
            Events.AddListener<BuildingUpgradeInstantEvent>(HandleBuildingInstantUpgradeEvent);
            Events.AddListener<BuildingSpeedUpEvent>(HandleBuildingSpeedUpEvent);
            // BuildingMoveConfirmEvent gets two listeners, the move handler above and this metrics
            // one; removing either in OnDisable must match its registration here.
            Events.AddListener<BuildingMoveConfirmEvent>(MetricsHandleBuildingMoving);
        }

        private void OnDisable()
        {
            Events.RemoveListener<BuildingCreateConfirmEvent>(HandleBuildingCreateConfirmEvent);
            Events.RemoveListener<BuildingCreateSpendGemEvent>(HandleBuildingCreateSpendGemEvent);
            Events.RemoveListener<BuildingMoveConfirmEvent>(HandleBuildingMoveConfirmEvent);
            Events.RemoveListener<BuildingUpgradeConfirmEvent>(HandleBuildingUpgradeConfirmEvent);
            Events.RemoveListener<BuildingResourceCollectEvent>(HandleBuildingResourceCollect);
            Events.RemoveListener<BuildingUpgradeUseGemEvent>(HandleBuildingUpgradeUseGemEvent);
            Events.RemoveListener<BuildingUpgradeInstantEvent>(HandleBuildingInstantUpgradeEvent);
            Events.RemoveListener<BuildingSpeedUpEvent>(HandleBuildingSpeedUpEvent);
            Events.RemoveListener<BuildingMoveConfirmEvent>(MetricsHandleBuildingMoving);
        }

        private void HandleBuildingCreateConfirmEvent(BuildingCreateConfirmEvent e)
        {
            // The callback fires before the request is sent and always with true, so a later
            // server rejection is not reported back through it.
            e.CallBack(true, e.BuildingCommon);
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new CreateBuildingRequest(
                e.BuildingCommon.Id,
                (BuildingType) e.BuildingCommon.Type,
                e.BuildingCommon.PositionX,
                e.BuildingCommon.PositionY, 0, resultCode =>
                {
                    BuildingType buildingType = (BuildingType) e.BuildingCommon.Type;
                    // A created building is logged at level 1; the fixed 0 above is the gem amount
                    // for the normal, non-gem path.
                    int requestLevel = 1;
                    RecordProgressAction("buildingCreate", buildingType, requestLevel);
                    RecordMetrics("buildingCreateNormal", 0, e.Cost, buildingType, requestLevel);
                }));
        }

        private void HandleBuildingCreateSpendGemEvent(BuildingCreateSpendGemEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
            BuildingType buildingType = (BuildingType) e.BuildingCommon.Type;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new CreateBuildingRequest(
                e.BuildingCommon.Id,
                buildingType,
                e.BuildingCommon.PositionX,
                e.BuildingCommon.PositionY, e.Gems, resultCode =>
                {
                    int requestLevel = 1;
                    RecordProgressAction("buildingCreate", buildingType, requestLevel);
                    RecordMetrics("buildingCreateCompensated", e.Gems, e.Cost, buildingType, requestLevel);
                }));
        }

        private void HandleBuildingMoveConfirmEvent(BuildingMoveConfirmEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
            // Only collectors send their hold amount with the move; other building types use the
            // overload without it.
            if (BuildingHelpers.IsCollector((BuildingType) e.BuildingCommon.Type))
            {
                Network.PhotonEngine.MessageHandler.Instance.SendOperation(new MoveBuildingRequest(e.BuildingCommon.Id,
                    new Vector2(e.BuildingCommon.PositionX, e.BuildingCommon.PositionY), 
                    e.AmountInHold, resultCode => { }));
            }
            else
            {
                Network.PhotonEngine.MessageHandler.Instance.SendOperation(new MoveBuildingRequest(e.BuildingCommon.Id,
                    new Vector2(e.BuildingCommon.PositionX, e.BuildingCommon.PositionY),
                    resultCode => { }));
            }
        }

        private void HandleBuildingUpgradeConfirmEvent(BuildingUpgradeConfirmEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new UpgradeBuildingRequest(
                e.BuildingCommon.Id, 0, resultCode =>
                {
                    // Metrics name the level being upgraded to, for example a level 3 building is
                    // logged as "level4".
                    int targetLevel = e.BuildingCommon.Level + 1;
                    BuildingType buildingType = (BuildingType) e.BuildingCommon.Type;
                    RecordProgressAction("buildingUpgrade", buildingType, targetLevel);
                    RecordMetrics("buildingUpgradeNormal", 0, e.Cost, buildingType, targetLevel);
                }));
        }

        private void HandleBuildingResourceCollect(BuildingResourceCollectEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new GatherResourcesRequest(
                e.BuildingCommon.Id,
                (int) e.ResourceAmount,
                (resultCode, gatherResourcesResult) => { e.BonusAmountCallBack(gatherResourcesResult); }));
        }

        private void HandleBuildingUpgradeUseGemEvent(BuildingUpgradeUseGemEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new UpgradeBuildingRequest(
                e.BuildingCommon.Id, e.Gems, 
                resultCode =>
                {
                    int targetLevel = e.BuildingCommon.Level + 1;
                    BuildingType buildingType = (BuildingType) e.BuildingCommon.Type;
                    RecordProgressAction("buildingUpgrade", buildingType, targetLevel);
                    RecordMetrics("buildingUpgradeCompensated", e.Gems, e.Cost, buildingType, targetLevel);
                }));
        }

        private void HandleBuildingInstantUpgradeEvent(BuildingUpgradeInstantEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new InstantCompleteBuildingRequest(
                e.BuildingCommon.Id, e.TimeStamp, resultCode =>
                {
                    BuildingType buildingType = (BuildingType) e.BuildingCommon.Type;
                    // Instant completion logs the current Level, not Level + 1 as the upgrade
                    // handlers do.
                    byte currentLevel = e.BuildingCommon.Level;
                    RecordProgressAction("buildingUpgrade", buildingType, currentLevel);
                    // A new ResourceGroupCommon is passed instead of a cost, so the only spend
                    // this call reports comes from e.Gems.
                    RecordMetrics("buildingInstantUpgrade", e.Gems, 
                        new ResourceGroupCommon(), buildingType, currentLevel);
                }));
        }
        
        /// <summary>
        /// Speed-up records only resource metrics; unlike the other handlers it logs no progress
        /// action.
        /// </summary>
        private void HandleBuildingSpeedUpEvent(BuildingSpeedUpEvent e)
        {
            e.CallBack(true, e.BuildingCommon);
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new InstantCompleteBuildingRequest(
                e.BuildingCommon.Id, e.Timestamp, resultCode =>
                {
                    int currentLevel = e.BuildingCommon.Level;
                    BuildingType buildingType = (BuildingType) e.BuildingCommon.Type;
                    RecordMetrics("buildingSpeedUp", e.Gems, new ResourceGroupCommon(), buildingType,
                        currentLevel);
                }));
        }

        /// <summary>
        /// Builds a key such as "building:progressAction:buildingUpgrade:&lt;type&gt;:level4",
        /// where the type part is the BuildingType value as a string.
        /// </summary>
        private static void RecordProgressAction(string metricName, BuildingType buildingType,
            int toLevel)
        {
            MetricsWrapper.LogMetrics(
                "building:progressAction:" + metricName + ":" + buildingType + ":level" + toLevel);
        }

        /// <summary>
        /// Always logs the resourceAction key, then adds a count metric only for each positive
        /// amount. Gems produce two entries, one per building type and level and one aggregate. For
        /// gems 0 and a cost with Credit 500 and other fields 0, exactly two metrics are logged:
        /// the resourceAction key and "resourceUsage:&lt;name&gt;:credit" with 500.
        /// </summary>
        private static void RecordMetrics(string metricName, int gems, ResourceGroupCommon cost, BuildingType buildingType,
            int toLevel)
        {
            MetricsWrapper.LogMetrics(
                "building:resourceAction:" + metricName + ":" + buildingType + ":level" + toLevel);

            if (gems > 0)
            {
                // This key puts the bare level number after the type, with no "level" prefix,
                // unlike the keys above.
                MetricsWrapper.LogMetrics("gemUsage:" + metricName + ":" + buildingType + ":" + toLevel, gems);

                MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":gem", gems);
            }

            if (cost.Credit > 0)
            {
                MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":credit", cost.Credit);
            }

            if (cost.Plastic > 0)
            {
                MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":plastic", cost.Plastic);
            }

            if (cost.Alloy > 0)
            {
                MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":alloy", cost.Alloy);
            }

            if (cost.Exo > 0)
            {
                MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":exo", cost.Exo);
            }
        }

        private void MetricsHandleBuildingMoving(BuildingMoveConfirmEvent e)
        {
            BuildingType buildingType = (BuildingType) e.BuildingCommon.Type;
            if (BuildingHelpers.IsCollector(buildingType))
            {
                // The value is the ring radius minus the building's distance from the origin:
                // positive inside the ring, negative outside. With radius 100 and position (30,
                // 40), magnitude 50 gives 50.
                float dist = Common.Constants.Conf.Instance.PlanetConstant.AsteroidRingRadius -
                           new Vector2(e.BuildingCommon.PositionX, e.BuildingCommon.PositionY).magnitude;
                MetricsWrapper.LogMetrics("building:movement:collector", dist);
            }
        }
    }
}
