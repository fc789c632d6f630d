/*
 * Mirrors the current campaign step into public inspector fields: step ids, target type, the
 * situational dialogue for each situation type, target and suggested player counts, and a
 * serializable copy of the overseer target. UpdateProgress reads from Conf, ClientCache,
 * CampaignCache and PlayerSuggestionManager. It returns early, leaving earlier values, until
 * config, own player and current step are all available. Start is empty.
 */
using System;

using UnityEngine;

using CommonData.TypeEnums;
using LpClient.GalaxyMap.SearchSystem;

using Common.Constants;
using Common.Constants.Campaign;
using Common.Constants.Campaign.Enum;
using LpClient.GameEvents;
using LpClient.GameSystems.Campaign;

namespace LpClient.Utility.DebugUtils
{
    public class CampaignProgressMonitor : MonoBehaviour
    {
        public int StepId;
        public int NextStepId;
        public CampaignTargetType TargetType;
        public int NumberOfPlayerTargets;
        public int TargetPlayersLeft;
        public string ActivateTrackingDialogue;
        public string FirstLostDialogue;
        public string SeeDialogue;
        public string ScoutDialogue;
        public string WinDialogue;
        public int UndefeatedTargets;
        public int SuggestedPlayer;
        public int CurrentTargetsPlayer;
        [Header("Overseer Target")]
        public OverseerTargetConstantSerialized OverseerTarget;

        void Start()
        {
        }

        void UpdateProgress()
        {
            // Each guard returns before any field is written, so the fields keep their last
            // values.
            if (!Conf.IsConfigLoaded)
            {
                return;
            }
            if (ClientCache.OwnPlayer == null)
            {
                return;
            }
            var currentCampaignStep = CampaignCache.CurrentCampaignStepConstant;
            if (currentCampaignStep == null)
            {
                return;
            }
            StepId = currentCampaignStep.StepId;
            NextStepId = currentCampaignStep.NextStepId;
            TargetType = currentCampaignStep.TargetType;
            // One lookup per situation type; each result replaces the previous string.
            ActivateTrackingDialogue = CampaignCache.CurrentCampaignSituationalDialogue(CampaignTargetSituationType.Activate);
            FirstLostDialogue = CampaignCache.CurrentCampaignSituationalDialogue(CampaignTargetSituationType.FirstLost);
            SeeDialogue = CampaignCache.CurrentCampaignSituationalDialogue(CampaignTargetSituationType.See);
            ScoutDialogue = CampaignCache.CurrentCampaignSituationalDialogue(CampaignTargetSituationType.Scout);
            WinDialogue = CampaignCache.CurrentCampaignSituationalDialogue(CampaignTargetSituationType.Win);
            TargetPlayersLeft = CampaignCache.TargetPlayersLeft;
            // A step without a player target shows 0 targets.
            if (currentCampaignStep.PlayerTarget != null)
            {
                NumberOfPlayerTargets = currentCampaignStep.PlayerTarget.NumberOfTarget;
            }
            else
            {
                NumberOfPlayerTargets = 0;
            }
            if (currentCampaignStep.OverseerTarget != null)
            {
                // A new copy is made on each call, flattening the layout to its Id so Unity can
                // serialize and display it.
                OverseerTarget = new OverseerTargetConstantSerialized
                {
                    Level = currentCampaignStep.OverseerTarget.Level,
                    Distance = currentCampaignStep.OverseerTarget.Distance,
                    LayoutId = currentCampaignStep.OverseerTarget.Layout.Id,
                    Reward = currentCampaignStep.OverseerTarget.Reward
                };
            }
            else
            {
                // Null when the step has no overseer target.
                OverseerTarget = null;
            }
            // These counts come from PlayerSuggestionManager, not from the step.
            CurrentTargetsPlayer = PlayerSuggestionManager.GetCurrentTargetPlayersCount;
            SuggestedPlayer = PlayerSuggestionManager.GetSuggestedPlayersCount;
            UndefeatedTargets = PlayerSuggestionManager.GetUndefeatedTargetsCount;
        }

        /// <summary>
        /// Serializable so its fields appear nested in the inspector under OverseerTarget.
        /// </summary>
        [Serializable]
        public class OverseerTargetConstantSerialized
        {
            public int Level;
            public int Distance;
            public ChestType Reward;
            public string LayoutId;
        }
    }
}
