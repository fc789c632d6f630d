/*
 * Keeps one drone group per building that is being healed, plus a record of every drone seen.
 * UpdateHealDrones takes the server's heal data for each building. It creates a group under that
 * building's transform when none exists, then hands the group each drone it has not yet seen,
 * keyed by building, player and sent time. Groups report back through events: a group whose heal
 * period ended removes its own map entry, and its drone start and end events are raised again here
 * with the building id attached. CheckIfEnded asks each group to test whether its period is over,
 * and IsHealing reads the group's state.
 */
using UnityEngine;
using LpClient.BuildingSystem.Building;
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using Combat;
using Common.Constants;
using LpClient.Network;

namespace LpClient.Combat.SocialAttack
{
    public class HealDroneManager : MonoBehaviour, IHealDroneManager
    {
        public delegate void HealDroneEvent(Guid buildingId);
        /// <summary>
        /// Both events start with an empty handler, so Invoke does not fail on a null delegate when
        /// nobody has subscribed.
        /// </summary>
        public event HealDroneEvent OnDroneHealStarted = (buildingId) => { };
        public event HealDroneEvent OnDroneHealEnded = (buildingId) => { };
        
        /// <summary>
        /// Prefab cloned once per healed building; InstantiateHealDroneGroup reads a HealDroneGroup
        /// component from its root.
        /// </summary>
        public GameObject HealDroneGroup;
        /// <summary>
        /// Keyed by GetHealDroneId, so a drone counts as new only the first time its building,
        /// player and sent time are seen. Nothing here removes entries.
        /// </summary>
        private readonly Dictionary<string, HealDroneCommon> _healDrones = new Dictionary<string, HealDroneCommon>();
        /// <summary>
        /// One group per building id. The entry is removed by the group's OnHealPeriodEnded handler
        /// set up in InitializeHealDroneGroup.
        /// </summary>
        private readonly Dictionary<Guid, HealDroneGroup> _healDroneGroups = new Dictionary<Guid, HealDroneGroup>();

        /// <summary>
        /// A building with no group is reported as not healing.
        /// </summary>
        public bool IsHealing(Guid buildingId)
        {
            if (_healDroneGroups.ContainsKey(buildingId))
                return _healDroneGroups[buildingId].IsActivelyHealing;

            return false;
        }

        /// <summary>
        /// Set by Awake, so it points at the most recently awakened manager.
        /// </summary>
        public static HealDroneManager Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        public void UpdateHealDrones(StationBuildingHealDataCommon[] healDatas)
        {
            foreach (StationBuildingHealDataCommon healData in healDatas)
            {
                Transform building = null;
                // The building's transform is looked up by this id, and the id is reused as the
                // key in both dictionaries.
                Guid buildingId = healData.StationBuildingHeal.BuildingId;
                
                if (BuildingManager.instance != null)
                    building = BuildingManager.instance.GetBuildingWithId(healData.StationBuildingHeal.BuildingId);
                
                BuildingProperties buildingProperties = building.GetComponent<BuildingProperties>();
                
                // The null test also catches a group whose Unity object was destroyed but whose
                // entry is still in the map, because Unity overloads == for destroyed objects.
                if (!_healDroneGroups.ContainsKey(buildingId) || _healDroneGroups[buildingId] == null)
                {
                    // The group is created and registered before the drone loop below, which
                    // indexes _healDroneGroups[buildingId] directly.
                    HealDroneGroup healDroneGroup = InstantiateHealDroneGroup(building);
                    InitializeHealDroneGroup(healDroneGroup, buildingProperties, healData);
                }

                if (healData.HealDrones != null)
                {
                    foreach (HealDroneCommon healDrone in healData.HealDrones)
                    {
                        // Gives keys of the form building:player:sentTime, so one player who sends
                        // two drones at different times gets two entries.
                        string healDroneId = GetHealDroneId(healData.StationBuildingHeal.BuildingId, 
                            healDrone.PlayerId, healDrone.SentTime);
                
                        // On first sight a drone is recorded globally and given to its building's
                        // group together.
                        if (!_healDrones.ContainsKey(healDroneId))
                        {
                            _healDrones.Add(healDroneId, healDrone);
                            _healDroneGroups[buildingId].Add(healDrone);
                        }
                        // A drone missing from its group (a new group, or no slot was free) comes
                        // back only while its heal lasts, as a drone that healed its time stays listed.
                        else if (!_healDroneGroups[buildingId].Contains(healDrone) && ServerTime.UtcNow < healDrone.SentTime.AddSeconds(
                            Conf.Instance.AllianceRaidConstant.DroneStartDelaySeconds + Conf.Instance.AllianceRaidConstant.DroneHealLengthSeconds))
                        {
                            _healDroneGroups[buildingId].Add(healDrone);
                        }   
                    }
                }
            }
        }
        
        public void CheckIfEnded()
        {
            // A copy, as a group whose heal period ended removes its own entry from the dictionary.
            foreach (var healDroneGroup in new List<HealDroneGroup>(_healDroneGroups.Values))
            {
                // Skips map entries whose group is null.
                if (healDroneGroup != null)
                    healDroneGroup.CheckIfEnded();
            }
        }

        private HealDroneGroup InstantiateHealDroneGroup(Transform building)
        {
            // Spawned at the building's position with no rotation. Parenting afterwards keeps that
            // world position, and the group moves with the building.
            var droneGroup = Instantiate(HealDroneGroup, building.position, Quaternion.identity);
            droneGroup.transform.parent = building;
            
            var healDroneGroupComponent = droneGroup.GetComponent<HealDroneGroup>();

            return healDroneGroupComponent;
        }

        private void InitializeHealDroneGroup(HealDroneGroup healDroneGroup, BuildingProperties buildingProperties,
            StationBuildingHealDataCommon healData)
        {
            Guid buildingId = healData.StationBuildingHeal.BuildingId;
            
            // The group is sized from the building and timed from the server's heal start.
            healDroneGroup.Initialize(buildingProperties.Size, healData.StationBuildingHeal.TimeStarted);
            
            // An existing key holds a null or destroyed group here, so it is overwritten rather
            // than added, which would throw.
            if (_healDroneGroups.ContainsKey(buildingId))
                _healDroneGroups[buildingId] = healDroneGroup;
            else
                _healDroneGroups.Add(buildingId, healDroneGroup);
            
            // Each handler captures this group's buildingId, so removal and the re-raised events
            // refer to the right building.
            healDroneGroup.OnHealPeriodEnded += () =>
            {
                _healDroneGroups.Remove(buildingId);
            };

            healDroneGroup.OnDroneHealStarted += () =>
            {
                OnDroneHealStarted.Invoke(buildingId);
            };
            
            healDroneGroup.OnDroneHealEnded += () =>
            {
                OnDroneHealEnded.Invoke(buildingId);
            };
        }

        private string GetHealDroneId(Guid buildingId, Guid healerPlayerId, DateTime sentTime)
        {
            return buildingId + ":" + healerPlayerId + ":" + sentTime;
        }
    }
}
