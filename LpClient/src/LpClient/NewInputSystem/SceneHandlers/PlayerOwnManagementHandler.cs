/*
 * Manages the player's own base: placing new buildings, confirming or cancelling placement,
 * upgrades and speedups. Placement runs from SpawnBuildingPlacement to TrySpawnBuildingPlacement,
 * which creates a preview at a computed position and shows the confirm UI. It ends in
 * ConfirmPlacingBuilding, which checks overlap and resources, or in CancelPlacingBuilding. Only
 * one building may be upgrading at a time; GetConstructingBuilding finds it by scanning
 * BuildingManager. If the player tries to place a building while one is constructing, they are
 * first offered a gem speedup. Disabling the handler cancels any pending placement.
 */
using CommonData.EntityCommons;
using Common.Constants;
using Common.Enum;
using CommonData.TypeEnums;
using Common.Logic;
using Common.Localization;
using LpClient.BuildingSystem;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameEvents.InheritedGameEvents.BuildingEvents;
using LpClient.Localization;
using LpClient.Network;
using LpClient.Utility;
using LpClient.WorldSpaceUI;
using UnityEngine;
using System;
using System.Linq;
using LpClient.Utility.Generic;

namespace LpClient.NewInputSystem.SceneHandlers
{
    public class PlayerOwnManagementHandler : BaseSceneBuildingHandler
    {
        public static PlayerOwnManagementHandler instance;   // Singleton
        // Confirm UI
        public Transform PlacementConfirmUI;   // For immediatelly confirm or cancel of placing building, showing when an building is being placed

        private PositionConverter _positionConverter;

        private void Awake()
        {
            instance = this;
        }

        private void OnEnable()
        {
            // Turns on moving, placement dragging and the move arrows in the shared building
            // management for this mode.
            _buildingManagement.AllowMove = true;
            _buildingManagement.AllowPlacementMove = true;
            _buildingManagement.ShowMovableArrow = true;
            _positionConverter = FindObjectOfType<PositionConverter>();
        }

        private void OnDisable()
        {
            // Removes any unconfirmed preview so it does not outlive the mode.
            CancelPlacingBuilding();
        }

        public void SpawnBuildingPlacement(BuildingType type)
        {
            if (IsContructing() == false)
            {
                TrySpawnBuildingPlacement(type);
            }
            else
            {
                // A building is already upgrading, so the player is offered a gem speedup before a
                // new placement starts.
                var constructingBuildingCommon = GetConstructingBuilding();
                var buildingConstant = Conf.Instance.GetBuildingConstant((BuildingType)constructingBuildingCommon.Type);
                var buildingLocalizationData = LocalizationManager.Instance.GetBuildingLocalizationData(buildingConstant.Type);

                // The timestamp is taken once, so the cost shown in the popup and the speedup sent
                // on confirm use the same moment.
                var timestamp = ServerTime.UtcNow;
                int speedUpCost = BuildingConstructionLogic.GetSpeedUpCost(constructingBuildingCommon, timestamp);
                var localizationData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.SpeedupConstrucingBuilding);
                
                var e = new ShowSpendGemPopupEvent(localizationData.Content.Process("BuildingName", buildingLocalizationData.BuildingName), speedUpCost,() =>
                {
                    ConfirmSpeedupConstructingBuilding(timestamp);
                    TrySpawnBuildingPlacement(type);
                });
                Events.Fire(e);
            }
        }

        /// <summary>
        /// Returns the position of the first initial-layout slot of the requested type that is
        /// still free. A slot is taken out if it belongs to a tutorial starting building or if an
        /// already placed building has the same type and a position within 0.00001. Only PositionX
        /// and PositionY are set on the result.
        /// </summary>
        private BuildingCommon GetBestPlacementPositionTutorial(CommonData.SharedDataInterfaces.IBuildingData[] buildings, BuildingType type)
        {
            // Filter from the InitialLayout only the buildings left for the player to place down
            var tutorialBuildings = Conf.Instance.TutorialConstant.InitialBuildings;
            var possibleBuildings = Conf.Instance.InitialLayoutConstant.Buildings.ToList();

            foreach (var tutorialBuilding in tutorialBuildings)
            {
                possibleBuildings.RemoveAll((initialBuilding) => 
                                            initialBuilding.BuildingType == tutorialBuilding.BuildingType && 
                Math.Abs(initialBuilding.PositionX - tutorialBuilding.PositionX) < 0.00001f && 
                Math.Abs(initialBuilding.PositionY - tutorialBuilding.PositionY) < 0.00001f);
            }

            // OfType skips entries that are not BuildingCommon, so those never take a slot.
            foreach (var placedBuilding in buildings.OfType<BuildingCommon>())
            {
                possibleBuildings.RemoveAll((initialBuilding) => 
                                            (byte)initialBuilding.BuildingType == placedBuilding.Type && 
                Math.Abs(initialBuilding.PositionX - placedBuilding.PositionX) < 0.00001f && 
                Math.Abs(initialBuilding.PositionY - placedBuilding.PositionY) < 0.00001f);
            }

            var building = possibleBuildings.FirstOrDefault((building2) => building2.BuildingType == type);
            if (building != null)
            {
                return new BuildingCommon()
                {
                    PositionX = building.PositionX,
                    PositionY = building.PositionY
                };
            } 
            // Reached when every layout slot of this type is already used.
            throw new InvalidOperationException("Cannot find the target building");
        }

        private void TrySpawnBuildingPlacement(BuildingType type)
        {
            // Only one preview may exist; further calls do nothing until it is confirmed or
            // cancelled.
            if (CurrentPlacingBuilding == null)   //only spawn new Placement if there isn't any
            {
                // Reset current selected building
                _buildingManagement.CancelSelectingBuilding();
                
                // The world point under the screen centre is used as the placement hint for
                // created players.
                var placingPosition = NewInputController.ConvertWorldPosition(new Vector2(Screen.width / 2f, Screen.height / 2f));
                BuildingCommon position;
                // Players who are not yet created get fixed tutorial layout slots instead of a
                // searched position.
                if (ClientCache.IsPlayerCreated)
                {
                    position = BuildingPlacementLogic.GetBestPlacementPosition(BuildingManager.instance.Buildings.ToArray(), type, placingPosition.x, placingPosition.y);
                }
                else
                {
                    position = GetBestPlacementPositionTutorial(BuildingManager.instance.Buildings.ToArray(), type);
                }
                

                // Visualize in current game
                CurrentPlacingBuilding = Instantiate(BuildingVisualPrefabs[type], new Vector3(position.PositionX, position.PositionY, 0), Quaternion.identity);
                CurrentPlacingBuilding.parent = BuildingManager.instance.transform;
                SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed(new Vector2(position.PositionX, position.PositionY), Conf.Instance.ZoomConstant.ObjectFocuserSpeed);

                // The returned position object itself becomes the preview's BuildingCommon, with
                // its Type filled in here.
                var buildingCommon = position;
                buildingCommon.Type = (byte)type;
                CurrentPlacingBuilding.GetComponent<BuildingProperties>().BuildingCommon = buildingCommon;

                if (type == BuildingType.BarrackClassic)
                {
                    //set up default squad number for barrack
                    int squadNumber = 0;
                    // The squad number is one higher than the highest existing barrack squad:
                    // barracks 0 and 2 give 3, and no barracks gives 0.
                    foreach (BuildingCommon building in BuildingManager.instance.Buildings)
                    {
                        if (building.Type == (byte) BuildingType.BarrackClassic && building.SquadNumber >= squadNumber)
                        {
                            squadNumber = building.SquadNumber + 1;
                        }
                    }
                    
                    //assign squad number to barrack
                    BuildingProperties buildingProperties = CurrentPlacingBuilding.GetComponent<BuildingProperties>();
                    buildingProperties.BuildingCommon.SquadNumber = squadNumber;

                    //show squad number
                    BarrackUnitPresenter barrackUnitPresenter = CurrentPlacingBuilding.GetComponent<BarrackUnitPresenter>();
                    if (barrackUnitPresenter != null)
                    {
                        barrackUnitPresenter.UpdateSquadNumberText(squadNumber);
                    }
                }
                
                // Show confirm UI
                PlacementConfirmUI.SetState(true);
                // TransformFollowing is optional; without it the confirm UI stays where it is.
                if (PlacementConfirmUI.GetComponent<TransformFollowing>() != null)
                    PlacementConfirmUI.GetComponent<TransformFollowing>().Target = CurrentPlacingBuilding;
            }
        }

        public void ConfirmPlacingBuilding()
        {
            if (CurrentPlacingBuilding != null)
            {
                var overlapDetector = CurrentPlacingBuilding.GetComponentInChildren<BuildingOverlapDetector>();
                // Confirming does nothing if there is no overlap detector or if the preview
                // collides.
                if (overlapDetector != null && overlapDetector.HasCollision == false)
                {
                    var buildingProperty = CurrentPlacingBuilding.GetComponent<BuildingProperties>();

                    var type = buildingProperty.Type;
                    // If resources are enough the building is created directly; otherwise a popup
                    // offers gems for the shortfall.
                    if (CreateBuildingLogic.CheckIfEnoughResources(ClientCache.OwnPlayer, (int)type))
                    {
                        BuildingManager.instance.CreateBuildingFromVisual(CurrentPlacingBuilding);
                        // Hide confirm UI
                        PlacementConfirmUI.gameObject.SetActive(false);
                        _buildingManagement.ResetBuildingPlacement();

                    }
                    else
                    {
                        var buildingConstant = Conf.Instance.GetBuildingConstant(type);
                        // The shortfall is the level-0 cost of the new building minus the player's
                        // current resources.
                        var resource = buildingConstant.UpgradeCost[0] - ClientCache.OwnPlayer.GetResources();
                    
                        var buildingCommon = new BuildingCommon { Level = 0, Type = (byte)type };
                        int gemUseGemResource = GemCalculator.Instance.GetGemUpgradeUseGem(buildingCommon, ClientCache.OwnPlayer);

                        PopupContentLocalizationData localizationData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.CompensateMissingResourceCreateBuilding);
                        // On accepting the popup, gems pay for the construction and the placement
                        // state is reset just as on a normal confirm.
                        var e = new ShowCompensatePopupEvent(resource, localizationData.Content, gemUseGemResource,() =>
                        {
                            ConfirmSpendGemConstructBuilding();
                            _buildingManagement.ResetBuildingPlacement();
                            PlacementConfirmUI.gameObject.SetActive(false);
                        });
                        Events.Fire(e);
                    }
                }
            }
        }

        public void CancelPlacingBuilding()
        {
            if (CurrentPlacingBuilding != null)
            {
                // Destroying the preview clears CurrentPlacingBuilding as seen by Unity's null
                // check, which lets a new placement spawn.
                Destroy(CurrentPlacingBuilding.gameObject);
                // Hide confirm UI
                PlacementConfirmUI.gameObject.SetActive(false);
                _buildingManagement.ResetBuildingPlacement();
            }
        }

        public void StartUpgradeBuilding()
        {
            if (IsContructing() == false)
            {
                // This expects CurrentSelectedBuilding to be set.
                BuildingProperties buildingProperties = CurrentSelectedBuilding.GetComponent<BuildingProperties>();
                var buildingCommon = BuildingManager.instance.GetBuildingCommonFromVisual(CurrentSelectedBuilding);
                var buildingConstant = Conf.Instance.GetBuildingConstant(buildingProperties.Type);

                int levelLimit = 0;
                if (buildingProperties.Type == BuildingType.Headquarter)
                {
                    // The Headquarter is capped by player level and other buildings by the planet
                    // building's level. The index is clamped to the last entry: with 10 entries,
                    // level 15 reads index 9.
                    levelLimit = buildingConstant.UpgradeLevelLimit[Mathf.Min(ClientCache.OwnPlayer.Level, buildingConstant.UpgradeLevelLimit.Length - 1)];

                    if (buildingCommon.Level >= levelLimit)
                    {
                        return;
                    }
                }
                else
                {
                    levelLimit = buildingConstant.UpgradeLevelLimit[Mathf.Min(ClientCache.OwnBuildingCommonPlanet.Level, buildingConstant.UpgradeLevelLimit.Length - 1)];

                    if (buildingCommon.Level >= levelLimit)
                    {
                        return;
                    }
                }


                // The cost is indexed by the current level, so upgrading from level 2 checks
                // UpgradeCost[2]; if it is not affordable the method returns without feedback.
                if (!CreateBuildingLogic.CheckIfEnoughResources(ClientCache.OwnPlayer, buildingConstant.UpgradeCost[buildingCommon.Level]))
                {
                    return;
                }

                BuildingManager.instance.UpgradeBuilding(CurrentSelectedBuilding);
            }
        }

        public void ConfirmSpendGemUpgradeBuilding( int gemAmount)
        {
            BuildingManager.instance.UseGemUpgradeBuilding(CurrentSelectedBuilding, gemAmount);
        }

        public void ConfirmInstantUpgradeBuilding(int gemAmount)
        {
            BuildingManager.instance.InstantUpgradeBuilding(CurrentSelectedBuilding, gemAmount);
        }

        public bool TryConfirmSpeedUpBuilding(DateTime timestamp)
        {
            // Returns whether a speedup request was sent.
            return SpeedupBuilding(CurrentSelectedBuilding, timestamp);
        }

        public void ConfirmSpeedupConstructingBuilding(DateTime timestamp)
        {
            if (GetConstructingBuilding() != null) 
            {
                // The constructing building is used as the key into BuildingVisualMap to find its
                // visual.
                Transform buildingVisual = BuildingManager.instance.BuildingVisualMap[GetConstructingBuilding()];
                SpeedupBuilding(buildingVisual, timestamp);
            }
        }

        public void ConfirmSpendGemConstructBuilding()
        {
            BuildingManager.instance.CreateBuildingSpendGemFromVisual(CurrentPlacingBuilding);
        }

        /// <summary>
        /// A speedup is sent only for visuals that have a BuildingConstruction and only when gems
        /// cover the cost computed for the timestamp; otherwise the method returns false.
        /// </summary>
        private bool SpeedupBuilding(Transform buildingVisual, DateTime timestamp)
        {
            BuildingConstruction buildingConstruction = buildingVisual.GetComponent<BuildingConstruction>();
            BuildingProperties buildingProperties = buildingVisual.GetComponent<BuildingProperties>();
            if (buildingConstruction != null)
            {
                int speedUpCost = BuildingConstructionLogic.GetSpeedUpCost(buildingProperties.BuildingCommon, timestamp);
                if (ClientCache.OwnPlayer.Gems >= speedUpCost)
                {
                    BuildingManager.instance.SpeedupUpgradeBuilding(buildingVisual, timestamp, speedUpCost);
                    return true;
                }
            }

            return false;
        }

        public void ConfirmAllianceBoostSpeedupBuilding()
        {
            // The alliance boost always targets the planet building's visual.
            var buildingVisual = BuildingManager.instance.BuildingVisualMap[ClientCache.OwnBuildingCommonPlanet];
            BuildingConstruction construction = buildingVisual.GetComponent<BuildingConstruction>();
            BuildingProperties properties = buildingVisual.GetComponent<BuildingProperties>();
            PersonalAllianceBoostCommon boostInfo = null;
            PlanetCultivatorBoostConstant boostConstant = Conf.Instance.BoostConstant.PlanetCultivatorBoostConstant;
            foreach (var personalAllianceBoostCommon in ClientCache.AllianceCache.OwnAllianceData.Boosts)
            {
                // If several PlanetCultivator boosts exist, the last one in the list is used.
                if (personalAllianceBoostCommon.Type == BoostType.PlanetCultivator)
                {
                    boostInfo = personalAllianceBoostCommon;
                }
            }
            if (construction != null && boostInfo != null && boostConstant != null)
            {
                // The cooldown is recorded locally before the event fires: NextBoostReady is now
                // plus LoadTimeSeconds.
                boostInfo.LastUsedTime = ServerTime.UtcNow;
                boostInfo.NextBoostReady = ServerTime.UtcNow + TimeSpan.FromSeconds(boostConstant.LoadTimeSeconds);
                var e = new BuildingAllianceSpeedUpEvent(properties.BuildingCommon, (b, building) =>
                {
                    properties.BuildingCommon = building;
                    // The boost percentage is taken from the table by the station's level.
                    construction.ApplyAllianceSpeedUpBoost(boostConstant.BoostPercentage[boostInfo.StationLevel]);
                }, boostInfo.StationId);
                
                Events.Fire(e);
               
            }
        }

        #region Util
        public bool IsContructing()
        {
            return (GetConstructingBuilding() != null);
        }

        /// <summary>
        /// Returns the first building that is upgrading, or null when none is.
        /// </summary>
        public BuildingCommon GetConstructingBuilding()
        {
            foreach (var building in BuildingManager.instance.Buildings)
            {
                if (building.IsUpgrading)
                    return building;
            }
            return null;
        }
        #endregion
    }
}
