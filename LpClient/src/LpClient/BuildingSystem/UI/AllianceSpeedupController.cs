/*
 * Shows a speed-up button over the building visual mapped to the own planet while that building is
 * under construction and the player's PlanetCultivator alliance boost is ready. A confirmed
 * headquarters upgrade calls TryShowBoost. It finds the visual, makes this object follow it and,
 * if the building is constructing, fetches the boosts. Update then compares the boost's ready time
 * with server time each frame and toggles the button.
 */
using Common.Enum;
using CommonData.EntityCommons;
using LpClient.Alliance;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.BuildingEvents;
using LpClient.Network;
using LpClient.Player;
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.WorldSpaceUI;
using UnityEngine;

namespace LpClient.BuildingSystem.UI
{
    public class AllianceSpeedupController : MonoBehaviour
    {
        public Transform speedUpButtonContainer;

        private BuildingConstruction _buildingConstruction;

        private bool _isBoostAvailable;
        private bool _isInitialized;
        private PersonalAllianceBoostCommon _boost;

        private void Awake()
        {
            // Subscribed for the object's whole lifetime, not only while it is enabled, and
            // removed in OnDestroy.
            Events.AddListener<BuildingUpgradeConfirmEvent>(Handle);
        }

        private void Update()
        {
            if (_boost != null)
            {
                // The availability flag keeps its last value while no boost has been fetched.
                _isBoostAvailable = ServerTime.UtcNow >= _boost.NextBoostReady;
            }

            // Nothing is toggled until TryShowBoost has run at least once.
            if (_isInitialized && _buildingConstruction != null)
            {
                speedUpButtonContainer.gameObject.SetState(_buildingConstruction.IsConstructing && _isBoostAvailable);
            }
        }

        private void OnDisable()
        {
            speedUpButtonContainer.SetState(false);
        }

        private void OnDestroy()
        {
            Events.RemoveListener<BuildingUpgradeConfirmEvent>(Handle);
        }

        private void Handle(BuildingUpgradeConfirmEvent e)
        {
            // Only headquarters upgrades trigger the check; other building types are ignored.
            if (e.BuildingCommon.Type == (int)CommonData.TypeEnums.BuildingType.HeadQuarters)
            {
                TryShowBoost();
            }
        }

        public void TryShowBoost()
        {
            OwnBuildingManager manager = ClientCache.OwnBuildingManager;

            // Without a visual for the own planet the button is hidden, but the controller still
            // counts as initialized.
            if (BuildingManager.instance.BuildingVisualMap.ContainsKey(manager.Planet))
            {
                Transform targetTransform = BuildingManager.instance.BuildingVisualMap[manager.Planet];
                _buildingConstruction = targetTransform.GetComponent<BuildingConstruction>();
                GetComponent<TransformFollowing>().Target = targetTransform;
                if (_buildingConstruction.IsConstructing)
                {
                    IsBoostAvailable();
                }
            }
            else
            {
                speedUpButtonContainer.SetState(false);
            }
            _isInitialized = true;
        }

        private void IsBoostAvailable()
        {
            // The result arrives through a callback. The last PlanetCultivator boost in the array
            // wins, and having none of that type sets _boost to null. An empty array leaves the
            // previous boost unchanged.
            ClientCache.AllianceCache.OwnAllianceData.GetBoosts(boosts =>
                                                                    {
                                                                        if (boosts.Length > 0)
                                                                        {
                                                                            PersonalAllianceBoostCommon boostCommon = null;
                                                                            foreach (var b in boosts)
                                                                            {
                                                                                if (b.Type == BoostType.PlanetCultivator)
                                                                                {
                                                                                    boostCommon = b;
                                                                                }
                                                                            }
                                                                            _boost = boostCommon;
                                                                        }
                                                                    });
        }
    }
}
