/*
 * Shows the own player's gem count and resource bars for credit, plastic, alloy and exotic, with
 * current, protected and maximum amounts, all read from ClientCache. Display updates the gem label
 * on every call but rebuilds the bars only when the player's resources or the selected galaxy
 * object changed since the last rebuild. RefreshView gathers storage and vault data, fills
 * _resourcesData through SolveResourcesToDisplay, sorts it, shows or hides the bars through
 * DisplayNeededResourceUi, raises OnResourcesAdded and then records the resources the bars were
 * built from.
 */
using CommonData;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using Common.Constants;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.UIRevamped.ResourceBar;
using LpClient.Utility;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LpClient.UIRevamped.Currency;

namespace LpClient.UIRevamped
{
    public class ResourceInfoDisplayer : MonoBehaviour
    {
        public ListEntries ResourceBarsEntries;
        public Transform GemAmountContainer;
        public UILabel GemAmountLabel;
        public Transform AllianceCreditAmountContainer;

        /// <summary>
        /// Raised after each rebuild with the currency types now shown, in bar order; the empty
        /// delegate lets it fire with no subscribers.
        /// </summary>
        public event ResourceDelegate OnResourcesAdded = delegate { };

        private List<ResourceBarEntryData> _resourcesData = new List<ResourceBarEntryData>();
        /// <summary>
        /// Seeded with credit -1 so the first Display sees a difference from the player's resources
        /// and rebuilds, as long as the player's credit is not -1.
        /// </summary>
        private IResourceGroup _lastResources = new ResourceGroupConstant { Credit = -1 };
        /// <summary>
        /// A fresh random Guid, so the first Display also differs from the selected object's id.
        /// </summary>
        private Guid _lastSelected = Guid.NewGuid();

        public void Display()
        {
            GemAmountLabel.text = ClientCache.OwnPlayer.Gems.ToString("0");

            // Either difference triggers the rebuild; _lastResources is updated inside
            // RefreshView, _lastSelected right after it.
            if (!CheckSameResource(_lastResources, ClientCache.OwnPlayer.GetResources()) || _lastSelected != ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId)
            {
                RefreshView();
                _lastSelected = ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId;
            }
        }

        public void ForceRefresh()
        {
            RefreshView();
        }

        private void RefreshView()
        {
            var maxPlayerStorage = ClientCache.OwnBuildingManager.OwnPlayerMaxStorage;

            var vaultCapacity = new ResourceGroupConstant();
            float vaultPercentage = 0f;

            if (ClientCache.OwnBuildings != null)
            {
                // If several Vault buildings are listed, the last one's level decides the capacity
                // and percentage passed on.
                foreach (BuildingCommon building in ClientCache.OwnBuildings)
                {
                    if (building.Type == (int)BuildingType.Vault)
                    {
                        BuildingConstant vaultConstant = Conf.Instance.GetBuildingConstant(BuildingType.Vault);
                        vaultCapacity = vaultConstant.VaultCapacity[building.Level];
                        vaultPercentage = vaultConstant.VaultPercentage[building.Level];
                    }
                }
            }

            CurrencyType[] types = { CurrencyType.Credit, CurrencyType.Plastic, CurrencyType.Alloy, CurrencyType.Exotic };

            SolveResourcesToDisplay(types, maxPlayerStorage, vaultCapacity, vaultPercentage);

            // Sorts by the numeric value of CurrencyType, highest first, so bar order follows the
            // enum values rather than the order of the types array above.
            _resourcesData = _resourcesData.OrderByDescending(r => r.CurrencyInfoData.Type).ToList();

            var currencies = _resourcesData.Select(r => r.CurrencyInfoData.Type).ToArray();

            DisplayNeededResourceUi();
            OnResourcesAdded(currencies);

            // Stored after the rebuild so later Display calls compare against the resources these
            // bars show.
            _lastResources = ClientCache.OwnPlayer.GetResources();
        }

        private void SolveResourcesToDisplay(CurrencyType[] types, ResourceGroupCommon maxPlayerStorage, ResourceGroupConstant vaultCapacity, float vaultPercentage)
        {
            // With no planet cached the list stays empty, so no bars are shown and
            // OnResourcesAdded receives an empty array.
            _resourcesData.Clear();

            if (ClientCache.OwnBuildingCommonPlanet != null)
            {
                var lootHaul = LootCalculator.GetTotalLoot(ClientCache.OwnPlayer, ClientCache.OwnBuildingManager.OwnBuildings.ToArray(), ClientCache.OwnBuildingCommonPlanet.Level, ClientCache.OwnPlayer.Level, ClientCache.OwnPlayer.Level);

                foreach (var type in types)
                {
                    // Currencies whose unlock level is above the planet level get no bar; for
                    // example, unlock level 2 on a level 1 planet skips that currency.
                    if (ClientCache.OwnBuildingCommonPlanet.Level < GetUnlockLevel(type))
                    {
                        continue;
                    }

                    var totalAmount = ResourceLogic.GetResource(ClientCache.OwnPlayer.GetResources(), type);

                    // Protected is whatever would not be looted: 1000 held with 300 lootable gives
                    // 700.
                    var protectedAmount = totalAmount - ResourceLogic.GetResource(lootHaul, type);

                    var maxAmount = ResourceLogic.GetResource(maxPlayerStorage, type);

                    var currency = _resourcesData.FirstOrDefault(r => r.CurrencyInfoData.Type == type);

                    if (currency == null)
                    {
                        currency = new ResourceBarEntryData
                        {
                            CurrencyInfoData = new CurrencyInfoEntryData(type, totalAmount),
                            Max = maxAmount,
                            Protected = protectedAmount
                        };
                        _resourcesData.Add(currency);
                    }
                    else
                    {
                        // When the amount dropped, the displayed amount jumps straight down to it
                        // instead of keeping the higher value.
                        if (currency.CurrencyInfoData.Amount > totalAmount)
                        {
                            currency.CurrencyInfoData.CurrentDisplayAmount = totalAmount;
                        }

                        currency.CurrencyInfoData.Amount = totalAmount;
                        currency.Protected = protectedAmount;
                        currency.Max = maxAmount;
                    }
                }
            }
        }

        private void DisplayNeededResourceUi()
        {
            GalaxyObjectType currentObjectType = (GalaxyObjectType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type;

            // Bars and gems are hidden for non-player stations, unowned sectors and the None and
            // View game states; then only the alliance credit container may show, and only for
            // alliance members.
            if (currentObjectType == GalaxyObjectType.NonPlayerStation
                || currentObjectType == GalaxyObjectType.UnOwnedSector
                || GameStateManager.Instance.CurrentState() == GameState.GameState.None
                || GameStateManager.Instance.CurrentState() == GameState.GameState.View)
            {
                ResourceBarsEntries.SetState(false);
                GemAmountContainer.SetState(false);
                if (ClientCache.AllianceCache.OwnAllianceData.IsInAlliance)
                {
                    AllianceCreditAmountContainer.SetState(true);
                }
                else
                {
                    AllianceCreditAmountContainer.SetState(false);
                }
            }
            else
            {
                ResourceBarsEntries.ClearEntries();
                ResourceBarsEntries.DisplayCollection(_resourcesData.ToArray());
                ResourceBarsEntries.SetState(true);
                AllianceCreditAmountContainer.SetState(false);
                // The gem container is only turned on here, never off, so for a player not yet
                // created it keeps its earlier state.
                if (ClientCache.IsPlayerCreated)
                {
                    GemAmountContainer.SetState(true);
                }
            }
        }

        /// <summary>
        /// Returns the first planet level whose configured capacity for the type is above zero; for
        /// example, alloy capacities of 0, 0, 500 give 2. If no level has capacity it returns 0, so
        /// the currency counts as unlocked from the start.
        /// </summary>
        protected int GetUnlockLevel(CurrencyType type)
        {
            int currentLevel = 0;

            var capacities = Conf.Instance.PlanetConstant.ResourceCapacity;

            for (int i = 0; i < capacities.Length; i++)
            {
                if (ResourceLogic.GetResource(capacities[i], type) > 0)
                {
                    currentLevel = i;
                    break;
                }
            }
            return currentLevel;
        }

        protected bool CheckSameResource(IResourceGroup r1, IResourceGroup r2)
        {
            return r1.Credit == r2.Credit
                    && r1.Plastic == r2.Plastic
                    && r1.Alloy == r2.Alloy
                    && r1.Exo == r2.Exo;
        }
        
        public delegate void ResourceDelegate(CurrencyType[] resources);
    }
}
