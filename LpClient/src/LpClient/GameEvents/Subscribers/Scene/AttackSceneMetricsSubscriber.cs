/*
 * Collects attack-scene analytics and sends them through MetricsWrapper.LogMetrics. After
 * Initialize wires it to an army control, a spawner and a squad button manager, each waypoint,
 * target, deployment and user button press is logged as it happens. Deployments also add positions
 * and per-unit-type counts to two collections that are never cleared, so they cover every
 * deployment this instance has seen. When an AttackSceneEndEvent arrives, the end handler logs
 * results for the attack type, then reduces the stored deployments to an average spread and unit
 * counts. Initialize must run before any callback can fire.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Combat;
using Common.Enum;
using Common.MathUtils.FixedPointMath;
using LpClient.Combat;
using LpClient.Combat.UI;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameEvents.InheritedGameEvents.SceneEvents;
using LpClient.Metrics;
using UnityEngine;
using Assets.UnityPackages.Common.Logic;

namespace LpClient.GameEvents.Subscribers.Scene
{
    public class AttackSceneMetricsSubscriber : MonoBehaviour
    {
        /// <summary>
        /// Every deployment point in 2D, in the order squads were deployed; duplicate points are
        /// kept.
        /// </summary>
        private readonly List<Vector2> _deploymentPositions = new List<Vector2>();
        /// <summary>
        /// Number of units of each type deployed so far, counted once per unit in a squad, not once
        /// per squad.
        /// </summary>
        private readonly Dictionary<UnitType, int> _unitTypeCounts = new Dictionary<UnitType, int>();
        private ArmyControl _armyControl;
        private ArmySpawner _armySpawner;
        /// <summary>
        /// Set after the first qualifying button press, so the orderChanged metric is sent at most
        /// once per instance.
        /// </summary>
        private bool _attackDeploymentOrderChangedRecorded;
        private SquadButtonManager _squadButtonManager;

        public AttackSceneMetricsSubscriber()
        {
        }

        /// <summary>
        /// Registers for the scene-end event and hooks the three components' callbacks. Each -=
        /// before += removes a handler this instance attached earlier, so calling Initialize again
        /// does not make one callback log twice. All three arguments are dereferenced immediately,
        /// so none may be null.
        /// </summary>
        public void Initialize(ArmyControl armyControl, ArmySpawner armySpawner, SquadButtonManager squadButtonManager)
        {
            Events.AddListener<AttackSceneEndEvent>(HandleAttackSceneEnd);

            _armyControl = armyControl;
            _armySpawner = armySpawner;
            _squadButtonManager = squadButtonManager;

            _armyControl.OnWaypointSet -= InstanceOnOnWaypointSet;
            _armyControl.OnWaypointSet += InstanceOnOnWaypointSet;

            _armyControl.OnTargetSet -= HandleOnTargetSet;
            _armyControl.OnTargetSet += HandleOnTargetSet;

            _armySpawner.OnSquadDeployed -= HandleOnOnSquadDeployed;
            _armySpawner.OnSquadDeployed += HandleOnOnSquadDeployed;

            _squadButtonManager.OnButtonPressed -= HandleOnButtonPressed;
            _squadButtonManager.OnButtonPressed += HandleOnButtonPressed;
        }

        /// <summary>
        /// Removes the listener that Initialize added on Events, so a destroyed component stops
        /// receiving scene-end events.
        /// </summary>
        private void OnDestroy()
        {
            Events.RemoveListener<AttackSceneEndEvent>(HandleAttackSceneEnd);
        }

        /// <summary>
        /// Records one deployment: its position for the spread calculation, one count for each unit
        /// in unitTypes, and a direction metric resolved from the position. Example: squads [A, A]
        /// and then [A, B] leave A at 3 and B at 1.
        /// </summary>
        private void HandleOnOnSquadDeployed(UnitType[] unitTypes, FVector position)
        {
            _deploymentPositions.Add(position.ToVector2());

            for (int i = 0; i < unitTypes.Length; i++)
            {
                UnitType unit = unitTypes[i];
                if (!_unitTypeCounts.ContainsKey(unit))
                {
                    _unitTypeCounts.Add(unit, 1);
                    continue;
                }

                _unitTypeCounts[unit]++;
            }

            MetricsWrapper.LogMetrics("attack:deployment:direction:" + DirectionResolver.Resolve(position.ToVector2()));
        }

        /// <summary>
        /// Logs a target command only when it points at a building; a shoot target without a
        /// BuildingModel is not logged.
        /// </summary>
        private void HandleOnTargetSet(UnitShootTarget unitShootTarget)
        {
            BuildingModel target = unitShootTarget.BuildingModel;
            if (target == null)
            {
                return;
            }

            MetricsWrapper.LogMetrics("attack:commandType:target:" + target.Type);
        }

        /// <summary>
        /// A rejected waypoint is logged as invalidWaypoint instead of waypoint, so the two metrics
        /// count separate outcomes; the position and id are not used.
        /// </summary>
        private void InstanceOnOnWaypointSet(bool success, FVector fVector, Guid waypointId)
        {
            if (!success)
            {
                MetricsWrapper.LogMetrics("attack:commandType:invalidWaypoint");
                return;
            }

            MetricsWrapper.LogMetrics("attack:commandType:waypoint");
        }

        /// <summary>
        /// Logs a change in deployment order once, on the first press of an enabled button made by
        /// the user. Presses on disabled buttons, or presses not made by the user, are not counted
        /// and do not use up the single log.
        /// </summary>
        private void HandleOnButtonPressed(Guid portalId, bool isEnabled, bool userPressed)
        {
            if (!isEnabled || !userPressed || _attackDeploymentOrderChangedRecorded)
            {
                return;
            }

            MetricsWrapper.LogMetrics("attack:deployment:orderChanged");
            _attackDeploymentOrderChangedRecorded = true;
        }

        /// <summary>
        /// Sends the metrics for the specific attack type first, then the metrics shared by all
        /// types. Each key embeds e.AttackType, so a won Player attack produces a key that starts
        /// with attack:Player:result:won: and ends with the cause.
        /// </summary>
        private void HandleAttackSceneEnd(AttackSceneEndEvent e)
        {
            if (e.AttackType == AttackType.Player)
            {
                HandlePlayerAttackEnd(e);
            }
            else if (e.AttackType == AttackType.Bots)
            {
                HandleBotsAttackEnd(e);
            }

            MetricsWrapper.LogMetrics("attack:" + e.AttackType + ":commandCount", e.TotalCommandCount);
            MetricsWrapper.LogMetrics("attack:" + e.AttackType + ":duration", e.AttackDuration);

            if (e.DidAttackerWin)
            {
                MetricsWrapper.LogMetrics("attack:" + e.AttackType + ":result:won:" + e.AttackResultCause);
            }
            else
            {
                MetricsWrapper.LogMetrics("attack:" + e.AttackType + ":result:lost:" + e.AttackResultCause);
            }

            // Uses every deployment this instance has recorded, not only the ones from the current
            // attack.
            TryRecordAverageSpawnDistance();

            // Event-mode attacks skip the unit counts; every other mode logs them.
            if (e.GameMode != GameMode.Event)
            {
                RecordUnitTypeCounts(e);
            }

            // Uses the long planet-level dimension, unlike the short one used in the other
            // level-keyed metrics.
            string ownPlanetBuildLevel = MetricsWrapper.GetPlanetLevelDimension(ClientCache.OwnBuildingManager.Planet.Level);
            MetricsWrapper.LogMetrics("attack:typeDistribution:" + ownPlanetBuildLevel + ":" + e.AttackType);
        }

        /// <summary>
        /// Logs one metric per deployed unit type, with the count as its value and the short own
        /// planet level in the key.
        /// </summary>
        private void RecordUnitTypeCounts(AttackSceneEndEvent e)
        {
            foreach (KeyValuePair<UnitType, int> unitTypeCount in _unitTypeCounts)
            {
                string ownPlanetBuildLevel = MetricsWrapper.GetShortPlanetLevelDimension(ClientCache.OwnBuildingManager.Planet.Level);
                MetricsWrapper.LogMetrics("attack:" + e.AttackType + ":unitsDeployed:" + ownPlanetBuildLevel + ":" + unitTypeCount.Key, unitTypeCount.Value);
            }
        }

        /// <summary>
        /// Averages the distance over all ordered pairs of deployment points, so each pair is
        /// counted twice, which leaves the mean unchanged. Fewer than two points produce no metric.
        /// Example: points (0,0), (3,4) and (0,8) give distances 5, 8 and 5, each counted twice,
        /// for a total of 36 over 6 pairs and an average of 6.
        /// </summary>
        private void TryRecordAverageSpawnDistance()
        {
            if (_deploymentPositions.Count <= 1)
            {
                return;
            }

            int distanceCount = 0;
            float distanceTotal = 0f;

            foreach (Vector2 pos1 in _deploymentPositions)
            {
                foreach (Vector2 pos2 in _deploymentPositions)
                {
                    // Skips any pair whose points compare equal, not just a point paired with
                    // itself, so squads deployed on the same spot add no distance. If all points
                    // coincide, the count stays 0 and the warning below is logged.
                    if (pos2 == pos1)
                    {
                        continue;
                    }

                    distanceCount++;
                    float distance = Vector2.Distance(pos1, pos2);
                    distanceTotal += distance;
                }
            }

            if (distanceCount > 0)
            {
                float distanceAverage = distanceTotal / distanceCount;
                MetricsWrapper.LogMetrics("attack:deployment:averageDistance", distanceAverage);
            }
            else
            {
                CombatLog.Warning("Could not solve deployment distance");
            }
        }

        /// <summary>
        /// For player attacks, logs the boon level under won or lost. It also logs a comparison of
        /// own and defending planet levels with value 1 for a win and 0 for a loss, so the average
        /// of that key is the attacker's win rate at that pair of levels.
        /// </summary>
        private void HandlePlayerAttackEnd(AttackSceneEndEvent e)
        {
            string ownPlanetBuildLevel = MetricsWrapper.GetShortPlanetLevelDimension(ClientCache.OwnBuildingManager.Planet.Level);
            string otherPlanetBuildLevel = MetricsWrapper.GetShortPlanetLevelDimension(e.MainLevel);

            if (e.DidAttackerWin)
            {
                MetricsWrapper.LogMetrics("attack:" + e.AttackType + ":boon:won", ClientCache.PlayerAttackStartCommon.BoonLevel);
                MetricsWrapper.LogMetrics("attack:" + e.AttackType + ":levelComparison:" + ownPlanetBuildLevel + ":" + otherPlanetBuildLevel, 1);
                return;
            }

            MetricsWrapper.LogMetrics("attack:" + e.AttackType + ":boon:lost", ClientCache.PlayerAttackStartCommon.BoonLevel);
            MetricsWrapper.LogMetrics("attack:" + e.AttackType + ":levelComparison:" + ownPlanetBuildLevel + ":" + otherPlanetBuildLevel, 0);
        }

        /// <summary>
        /// Overseer bot attacks log both the layout result and the result of the campaign overseer
        /// step, then return. Other bot attacks log only the layout result, under layouts:bots.
        /// </summary>
        private void HandleBotsAttackEnd(AttackSceneEndEvent e)
        {
            if (e.IsOverseer)
            {
                if (e.DidAttackerWin)
                {
                    MetricsWrapper.LogMetricsWithShortPlanetLevel("layouts:overseer:" + e.LayoutHumanId + ":won");
                    MetricsWrapper.LogMetrics("campaign:overseerStep:" + e.OverseerStepId + ":won");
                }
                else
                {
                    MetricsWrapper.LogMetricsWithShortPlanetLevel("layouts:overseer:" + e.LayoutHumanId + ":lost");
                    MetricsWrapper.LogMetrics("campaign:overseerStep:" + e.OverseerStepId + ":lost");
                }

                return;
            }

            if (e.DidAttackerWin)
            {
                MetricsWrapper.LogMetricsWithShortPlanetLevel("layouts:bots:" + e.LayoutHumanId + ":won");
                return;
            }

            MetricsWrapper.LogMetricsWithShortPlanetLevel("layouts:bots:" + e.LayoutHumanId + ":lost");
        }
    }
}
