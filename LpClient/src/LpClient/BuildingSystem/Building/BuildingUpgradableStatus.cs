/*
 * Shows a marker on an own building when it can be upgraded. If the game is in the Build state at
 * enable time, it listens to six player and building events, and each one calls DisplayUpgradable.
 * That method checks the game state, the selection and the player, then asks
 * BuildingConstructionLogic.IsUpgradable and turns the marker on or off. The marker is created on
 * first use as a child of this building. Its offsetter gets this building's properties before it
 * repositions.
 */
using Common.Constants;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.BuildingEvents;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using LpClient.GameState;
using LpClient.Utility;
using UnityEngine;
using LpClient.WorldSpaceUI;

namespace LpClient.BuildingSystem.Building
{
    public class BuildingUpgradableStatus : MonoBehaviour
    {
        public GameObject UpgradablePrefab;

        /// <summary>
        /// Creates the marker from UpgradablePrefab on first read, parented to this transform at
        /// its position, and caches its offsetter. After the property is set to null, the next read
        /// creates a new marker. With no prefab it returns null.
        /// </summary>
        public GameObject UpgradableStatus
        {
            get
            {
                if (_upgradableStatus == null && UpgradablePrefab != null) {
                    _upgradableStatus = Instantiate(UpgradablePrefab, transform.position, Quaternion.identity);
                    _upgradableStatus.transform.parent = transform;

                    _offseter = _upgradableStatus.GetComponent<BuildingFollowingWorldSpaceOffseter>();
                }

                return _upgradableStatus;
            }
            set { _upgradableStatus = value; }
        }

        GameObject _upgradableStatus;

        BuildingProperties _properties;

        BuildingFollowingWorldSpaceOffseter _offseter;

        void OnEnable()
        {
            if (_properties == null) {
                _properties = GetComponent<BuildingProperties>();
            }

            var gameState = GameStateManager.Instance.CurrentState();

            // Listeners are added only when enabling in the Build state, but OnDisable removes all
            // six either way.
            if (gameState == GameState.GameState.Build) {
                Events.AddListener<PlayerInfoChangeEvent>(HandleEvent);
                Events.AddListener<PlayerBuildingFinishedConstructionEvent>(HandleEvent);
                
                Events.AddListener<BuildingCreateConfirmEvent>(HandleEvent);
                Events.AddListener<BuildingCreateSpendGemEvent>(HandleEvent);

                Events.AddListener<BuildingUpgradeConfirmEvent>(HandleEvent);
                Events.AddListener<BuildingUpgradeUseGemEvent>(HandleEvent);
                
            }
        }

        void OnDisable()
        {
            Events.RemoveListener<PlayerInfoChangeEvent>(HandleEvent);
            Events.RemoveListener<PlayerBuildingFinishedConstructionEvent>(HandleEvent);
            
            Events.RemoveListener<BuildingCreateConfirmEvent>(HandleEvent);
            Events.RemoveListener<BuildingCreateSpendGemEvent>(HandleEvent);
            
            Events.RemoveListener<BuildingUpgradeConfirmEvent>(HandleEvent);
            Events.RemoveListener<BuildingUpgradeUseGemEvent>(HandleEvent);
        }
        
        void HandleEvent(BuildingCreateConfirmEvent e)
        {
            DisplayUpgradable();
        }
        
        void HandleEvent(BuildingCreateSpendGemEvent e)
        {
            DisplayUpgradable();
        }
        
        void HandleEvent(BuildingUpgradeConfirmEvent e)
        {
            DisplayUpgradable();
        }
        
        void HandleEvent(BuildingUpgradeUseGemEvent e)
        {
            DisplayUpgradable();
        }

        void HandleEvent(PlayerInfoChangeEvent e)
        {
            DisplayUpgradable();
        }
        
        void HandleEvent(PlayerBuildingFinishedConstructionEvent e)
        {
            DisplayUpgradable();
        }
        
        public void DisplayUpgradable()
        {
            // Does nothing unless the manager, its building list, this building's properties and
            // the own planet all exist, the state is Build, and the building's level is above 0.
            // Level-0 buildings therefore never show the marker.
            if (BuildingManager.instance != null && BuildingManager.instance.Buildings != null && _properties != null && ClientCache.OwnBuildingCommonPlanet != null && GameStateManager.Instance.CurrentState() == GameState.GameState.Build && _properties.BuildingCommon.Level > 0) {
                // Also requires the current selection to target the own player and the player to
                // be created.
                if (ClientCache.CurrentSelectedNewGalaxyObjectCommon != null && ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId == ClientCache.OwnPlayer.Id) {
                    if (ClientCache.IsPlayerCreated) {
                        var isUpgradable = Common.Logic.BuildingConstructionLogic.IsUpgradable(_properties.BuildingCommon, ClientCache.OwnBuildingCommonPlanet, ClientCache.OwnPlayer);

                        var hasUpgrading = BuildingManager.instance.CurrentUpgrading != null;

                        // The marker shows only if the building is upgradable and BuildingManager
                        // has no building currently upgrading.
                        UpgradableStatus.SetState(isUpgradable && !hasUpgrading);
                        
                        // The offsetter is cached by the UpgradableStatus getter, so it exists
                        // only after the marker has been read once, as on the line above.
                        if (_offseter != null) {
                            _offseter.properties = _properties;
                            _offseter.UpdateOffset();
                        }
                    }
                }
            }
        }
    }
}
