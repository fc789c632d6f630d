/*
 * Runs the popup that creates an alliance at a selected galaxy object. Awake fills the texts,
 * limits the name length and shows the credit cost. Display must store the target object before
 * confirming. On confirm, the name is checked with a fresh name filter. If the player has the
 * resources, the create event fires at once. Otherwise a compensate popup offers to cover the
 * shortfall with gems and fires the event only if the player accepts. Creating also cancels the
 * caller's selection and marks the alliance tutorial steps as done.
 */
using System;
using Common.Constants;
using Common.Enum;
using Common.ExtensionMethods;
using Common.Localization;
using Common.Logic;
using Common.TextFilters;
using Common.Tutorial;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LastPlanetsLocalization;
using LpClient.BuildingSystem.UI;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GameEvents;
using LpClient.GUI;
using LpClient.GUI.Generic;
using LpClient.Localization;
using LpClient.Tutorial.PopupSystem;
using LpClient.Utility;
using LpClient.Utility.Generic;
using SubServerCommon.Data.ProcessData;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class CreateAlliancePopupDisplayer : DisplayerCallee
    {
        public UILabel TitleLabel;
        public UIInput AllianceNameInput;

        public UILabel CreditAmount;

        public UILabel AllianceNameLabel;
        public AutoFadeText InvalidLabel;
        public GameObject SpendGemUpgradeContainer;

        private GalaxyObject _selectedObject;

        void Awake()
        {
            // Every edit of the name runs ChangeListener, which lowercases the input.
            AllianceNameInput.onChange.Add(new EventDelegate(ChangeListener));

            PopupContentLocalizationData data = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.CreateAlliance);
            TitleLabel.text = data.Title;
            AllianceNameLabel.text = data.Content;

            AllianceNameInput.value = string.Empty;
            // The input itself enforces the configured maximum name length.
            AllianceNameInput.characterLimit = Conf.Instance.StringLengthConstant.AllianceNameMaxLength; 
            int creditAmount = Conf.Instance.AllianceConstant.ResourceCost.Credit;
            CreditAmount.text = creditAmount.ToString("0");
        }

        public void Display(GalaxyObject selectedObject)
        {
            // StartAllianceCreation reads the cluster and area from this object, so Display has to
            // run before the player can confirm.
            _selectedObject = selectedObject;
        }

        private void ChangeListener()
        {
            AllianceNameInput.value = AllianceNameInput.value.ToLower();
        }

        public void CreateAllianceConfirm()
        {
            FilterErrorCode validity = Validate(AllianceNameInput.value);
            if (validity == FilterErrorCode.Ok)
            {
                // The popup is hidden as soon as the name passes, before it is known whether the
                // resources suffice.
                base.gameObject.SetState(false);

                ResourceGroupConstant resources = Conf.Instance.AllianceConstant.ResourceCost;
                if (ClientCache.OwnPlayer.HasEnoughResources(resources.ToResourceGroupCommon()))
                {
                    // Pays with zero gems and the full cost. The cost is then taken from the local
                    // player's resources right after the create event fires, without waiting for
                    // its callback.
                    StartAllianceCreation(0, resources.ToResourceGroupCommon());
                    ClientCache.OwnPlayer.LoseResource(resources);
                }
                else
                {
                    // SolveExpendables works out the gems and the resource group that cover the
                    // cost from what the player owns. The gem count is shown in the popup and is
                    // charged only if the player accepts.
                    Expendables expendable = ExpendablesLogic.SolveExpendables(resources.ToResourceGroupCommon(), ClientCache.OwnPlayer);
                    // Shortfall to display: the cost minus the player's current resources.
                    ResourceGroupConstant missingResource = resources - ClientCache.OwnPlayer.GetResources();

                    PopupContentLocalizationData langData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.CompensateMissingResourceCreateAlliance);
                    // The callback runs only when the player accepts the compensate popup. It then
                    // creates the alliance with the solved gem count and deducts the solved
                    // resources.
                    GameEvents.InheritedGameEvents.ShowCompensatePopupEvent popupEvent = new GameEvents.InheritedGameEvents.ShowCompensatePopupEvent(missingResource, langData.Content, expendable.Gems, () =>
                    {
                        StartAllianceCreation(expendable.Gems, expendable.ResourceGroupCommon);
                        ClientCache.OwnPlayer.LoseResource(expendable.ResourceGroupCommon);
                    });
                    GameEvents.Events.Fire(popupEvent);
                }
            }
            else
            {
                // If InvalidLabel has no UILabel, the message text is left as it was, but the
                // fading label is still shown.
                UILabel invalidLabel = InvalidLabel.GetComponent<UILabel>();
                
                if (invalidLabel != null)
                {
                    FilterMessageLocalizationData data = LocalizationManager.Instance.GetFilterMessage(validity);
                    invalidLabel.text = data.Message;
                }
                InvalidLabel.Display();
                
            }   
        }

        /// <summary>
        /// Sends the name, cluster, area, gems and spent resources in one event. The callback's
        /// result does not change anything here.
        /// </summary>
        public void StartAllianceCreation(int gems, ResourceGroupCommon usedResources)
        {
            Guid clusterId = _selectedObject.Data.ClusterId;
            byte areaId = _selectedObject.Data.AreaIndex;

            AllianceCreateEvent createAllianceEvent = new AllianceCreateEvent()
            {
                AllianceName = AllianceNameInput.value,
                AreaId = areaId,
                ClusterId = clusterId,
                Gems = gems,
                UsedResources = usedResources,
                CallBack = success =>
                {
                    if (success)
                    {
                        
                    }
                }
            };
            GameEvents.Events.Fire(createAllianceEvent);

            // Caller comes from DisplayerCallee and must be set, or this line fails.
            Caller.CancelSelecting();
            
            // Runs straight after the event is fired, so the tutorial is marked before the server
            // reports success.
            MarkAllianceTutorialCompleted();
        }

        private void MarkAllianceTutorialCompleted()
        {
            // Removes the map search registered under "AllianceSearch", sets the FoundAlliance
            // help message as shown, and reaches the alliance-joining checkpoint.
            MapSearchManager.Instance.DestroySearch("AllianceSearch");
            LpClient.Tutorial.PopupSystem.Sini.Instance.SetFirstTimeMessage(SiniHelp.FoundAlliance, true);

            ClientCache.CheckpointManager.MarkCheckpointAsReached(TutorialCheckpoint.IntroducedToAllianceJoining);
        }

        /// <summary>
        /// A fresh alliance name filter is made on every check; FilterErrorCode.Ok means the name
        /// is accepted.
        /// </summary>
        private FilterErrorCode Validate(string allianceName)
        {
            NameFilter nameFilter = FilterFactory.Instance.CreateAllianceNameFilter();
            var validity =  nameFilter.CheckIfNameAllowed(allianceName);

            return validity;
        }
    }
}
