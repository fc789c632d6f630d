/*
 * Tracks the player's progress through campaign steps: which step is active, how many player
 * targets remain in it, and how many attacks have been made since the last step change. The
 * counters are persisted through PersistentData, and the step itself is stored on the own player's
 * cached data. The TargetPlayersLeft setter, AdvanceToNextCampaignStep and the private
 * CurrentCampaignStep setter call one another. When a Player step runs out of targets, the step
 * advances, and changing the step refills the target count from the new step's constant. Dialogue
 * keys are built from the current step and from target progress.
 */
using Common.Constants.Campaign;
using Common.Constants.Campaign.Enum;
using Common.Logic;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GalaxyMap.SearchSystem.SearchType;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.Metrics;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GameSystems.Campaign
{
    public class CampaignCache
    {
        public const string CampaignTargetPlayersLeftKey = "CampaignTargetPlayersLeft";
        private const string CampaignAttacksMadeKey = "CampaignAttacksMade";

        /// <summary>
        /// In-memory copies of the persisted counters; they stay 0 until InitCache loads the saved
        /// values.
        /// </summary>
        private static int _attacksMade = 0;
        private static int _targetPlayersLeft = 0;

        public static void InitCache()
        {
            BeaconObject.IsBannerAlreadyShownForThisSession = false;
            _targetPlayersLeft = PersistentData.LoadData<int>(CampaignTargetPlayersLeftKey);
            _attacksMade = PersistentData.LoadData<int>(CampaignAttacksMadeKey);
        }

        public static int TargetPlayersLeft
        {
            get
            {
                // On a Player step, a count of 0 or less is refilled from the step's
                // NumberOfTarget through the setter. The refill is therefore saved too, and if
                // that number is itself 0 or less it advances the step at once.
                if (_targetPlayersLeft <= 0 &&
                    CurrentCampaignStepConstant.TargetType == CampaignTargetType.Player)
                {
                    TargetPlayersLeft = CurrentCampaignStepConstant.PlayerTarget.NumberOfTarget;
                }
                return _targetPlayersLeft;
            }
            set
            {
                // Saved on every assignment. If the count drops to 0 or below during a Player
                // step, the step advances, which resets this count for the new step. Example: with
                // 1 target left, TargetPlayersLeft-- stores 0 and moves on.
                _targetPlayersLeft = value;
                PersistentData.SaveData(CampaignTargetPlayersLeftKey, value);
                if (_targetPlayersLeft <= 0
                    && CurrentCampaignStepConstant.TargetType == CampaignTargetType.Player)
                {
                    AdvanceToNextCampaignStep();
                }
            }
        }

        public static int CurrentTargetPlayer
        {
            get
            {
                // Counts the targets already defeated: with NumberOfTarget 5 and 3 left, this
                // gives 2. Steps of any other target type report 0.
                return CurrentCampaignStepConstant.TargetType == CampaignTargetType.Player
                    ? CurrentCampaignStepConstant.PlayerTarget.NumberOfTarget - TargetPlayersLeft
                    : 0;
            }
        }

        public static int CurrentCampaignStep
        {
            get
            {
                // For a created player on step 0, this returns the step that follows step 0 in the
                // step constants instead; nothing is written back.
                if (ClientCache.IsPlayerCreated &&
                    ClientCache.OwnPlayer.CurrentCampaignStep == 0)
                {
                    return CampaignStepLogic.GetCampaignStepConstant(0).NextStepId;
                }
                return ClientCache.OwnPlayer.CurrentCampaignStep;
            }
            private set
            {
                // Only a real change writes the player's step and resets the target count. A
                // Player step gets its NumberOfTarget and other steps get 0, which does not
                // re-trigger an advance because the setter only advances on Player steps.
                if (ClientCache.OwnPlayer.CurrentCampaignStep != value)
                {
                    ClientCache.OwnPlayer.CurrentCampaignStep = value;
                    TargetPlayersLeft = CurrentCampaignStepConstant.TargetType == CampaignTargetType.Player
                    ? CurrentCampaignStepConstant.PlayerTarget.NumberOfTarget : 0;
                }
            }
        }

        public static string CurrentCampaignSituationalDialogue(CampaignTargetSituationType situationType)
        {
            // Builds a key such as "Step3Player2Win" for step 3 with a Player target, 2 targets
            // already defeated and the Win situation. A Nothing step omits the count, as in
            // "Step4NothingActivate", and other non-Player steps insert 0.
            var numberOfPlayerTargets = CurrentCampaignStepConstant.TargetType == CampaignTargetType.Nothing
                ? string.Empty
                : CurrentTargetPlayer.ToString();
            string dialogName = "Step" + CurrentCampaignStepConstant.StepId + CurrentCampaignStepConstant.TargetType +
                                numberOfPlayerTargets + situationType;

            return dialogName;

        }

        public static bool IsCampaignDialogue(string messageType)
        {
            // Recognises keys built by CurrentCampaignSituationalDialogue: the string must contain
            // "Step" and the name of any CampaignTargetSituationType value anywhere in it,
            // compared case-sensitively.
            if(messageType.Contains("Step"))
            {
                foreach( var situationTypeObj in System.Enum.GetValues(typeof(CampaignTargetSituationType)))
                {
                    string s = situationTypeObj.ToString();
                    if (messageType.Contains(s))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static int CurrentCampaignDialogueEntryNumber { get; set; }
        /// <summary>
        /// Set by DialogSystem while a campaign dialogue plays: the 1-based number of the entry
        /// being shown, and the dialogue key on the next property.
        /// </summary>
        public static int CurrentCampaignDialogueNumber { get; set; }
        public static string CurrentCampaignDialogueType { get; set; }

        public static CampaignStepConstant CurrentCampaignStepConstant
        {
            get
            {
                // Looked up on every read, so it always reflects the step currently stored on the
                // player.
                return CampaignStepLogic.GetCampaignStepConstant(CurrentCampaignStep);
            }
        }

        public static void AddAttack()
        {
            // Saved immediately, so the count survives a restart until the step advances.
            _attacksMade++;
            PersistentData.SaveData(CampaignAttacksMadeKey, _attacksMade);
        }

        public static void AdvanceToNextCampaignStep()
        {
            // Undefeated players are cleared first, and then the step changes, which refills
            // TargetPlayersLeft. Next, the metric is logged under the new step id with the attacks
            // counted for the finished step, and only then is the counter reset.
            PlayerSuggestionManager.ClearUndefeatedPlayer();
            CurrentCampaignStep = CampaignStepLogic.GetNextCampaignStepConstant(CurrentCampaignStep).StepId;
            MetricsWrapper.LogMetrics("campaign:stepReached:" + CurrentCampaignStep, _attacksMade);
            _attacksMade = 0;
            PersistentData.SaveData(CampaignAttacksMadeKey, _attacksMade);
        }

        public static bool IsLastPlayerTarget(CommonData.EntityCommons.NewGalaxyObjectCommon target)
        {
            // True only for a suggested target player when exactly one target remains, meaning
            // this win ends the step.
            return PlayerSuggestionManager.IsTargetPlayer(target.TargetId) && TargetPlayersLeft == 1;
        }

        public static bool IsOverseer(CommonData.EntityCommons.NewGalaxyObjectCommon target)
        {
            // Compares the raw integer type and subtype against the Bots type and the Overseer bot
            // subtype.
            return target.Type == (int)CommonData.TypeEnums.GalaxyObjectType.Bots
                   && target.SubType == (int)Common.Enum.BotsObjectType.Overseer;
        }

        public static bool IsCampaignTarget(CommonData.EntityCommons.NewGalaxyObjectCommon target)
        {
            var isOverseer = IsOverseer(target);
            var isPlayer = PlayerSuggestionManager.IsTargetPlayer(target.TargetId);

            return isOverseer || isPlayer;
        }
    }
}
