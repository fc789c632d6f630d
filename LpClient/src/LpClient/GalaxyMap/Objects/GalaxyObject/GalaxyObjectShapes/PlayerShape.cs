/*
 * Drives how a player object looks and behaves on the galaxy map. Awake fills GraphicsTable keyed
 * by int and caches the sibling CampaignBeaconModule. UpdateTargetId colours the player by
 * relationship. Your own player gets the beacon and own colours, own-alliance members keep the
 * base colours, friends get the friend colour, and suggested targets get an indicator. After that,
 * the UpdateCapturedTarget coroutine waits for the captured-planet cache and then marks captured
 * players or shows a level-difference highlight. Interaction offers manage, loot or scout, while a
 * portal tap only logs a metric. Reset and the beacon handlers forward to the module.
 */
using System;
using System.Collections;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.ChatSystem.FriendList;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GameEvents;
using LpClient.GUI.Generic.AutoScripts;
using LpClient.Localization;
using LpClient.Metrics;
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes
{
    public class PlayerShape : SubTypeDependentShape
    {
        [Header("Graphics Settings")]
        public PlayerGraphics[] Graphics;
        [Header("Type Specific Settings")]
        public MemberRoleGraphicOnMap[] RoleGraphics;
        /// <summary>
        /// Level-difference highlight colour per map target type. UpdateCapturedTarget uses the
        /// first entry whose TargetType matches.
        /// </summary>
        public MapTargetTypeColorDefinition[] MapTargetTypeColorDefinitions;
        public GameObject CampaignPlayerTargetIndicatorPrefab;
        public Color CampaignPlayerTargetSpriteColor;

        [Serializable]
        public class PlayerGraphics : TypeGraphics<int>
        {
        }

        [Serializable]
        public class MemberRoleGraphicOnMap
        {
            public AllianceRoleType AllianceRoleType;
            public Color Color;
            public Sprite Sprite;
        }

        [Serializable]
        public class PortalDirection
        {
            public Sprite PortalSprite;
            public Assets.UnityPackages.Common.Logic.Direction Direction;
        }

        /// <summary>
        /// Set in Awake from the same GameObject. UpdateTargetId, Reset and the beacon handlers
        /// call it without a null check.
        /// </summary>
        private CampaignBeaconModule _campaignBeaconModule;
        private Common.Logic.MapTargetSystemLogic _mapTargetSystemLogic;
        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        private Common.Logic.MapTargetSystemLogic MapTargetSystemLogic
        {
            get
            {
                return _mapTargetSystemLogic ?? (_mapTargetSystemLogic = new Common.Logic.MapTargetSystemLogic());
            }
        }

        public override GalaxyObjectType Type
        {
            get
            {
                return GalaxyObjectType.Player;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // The key type is inferred as int from PlayerGraphics.
            GraphicsTable = this.FillTypeGraphicsTable(Graphics);
            _campaignBeaconModule = GetComponent<CampaignBeaconModule>();
        }

        public override void UpdateMemberCommon(GalaxyObject view, AllianceMemberCommon memberCommon)
        {
            base.UpdateMemberCommon(view, memberCommon);
            // RoleType is stored as an int and compared against the enum. A leader only has
            // LeaderSign deactivated. Any other role takes its badge, and for other players also
            // its name colour, from the first matching RoleGraphics entry; if none matches,
            // nothing changes.
            if (memberCommon.RoleType == (int) AllianceRoleType.Leader)
            {
                view.LeaderSign.SetActive(false);
            }
            else
            {
                var colorRoleInfo = RoleGraphics.Where(roleColor => roleColor.AllianceRoleType == (AllianceRoleType) memberCommon.RoleType).ToArray();

                foreach (var roleColor in colorRoleInfo)
                {
                    // Your own name keeps its colour, so only the badge is set.
                    if (view.Data.TargetId != ClientCache.OwnPlayer.Id)
                    {
                        view.NameText.color = roleColor.Color;
                    }
                    view.RoleBadge.sprite = roleColor.Sprite;
                    break;
                }
            }
        }

        public override void UpdateType(GalaxyObject view, GalaxyObjectType type)
        {
            base.UpdateType(view, type);
            // The highlight is on only for players outside any alliance.
            view.ToggleHighlightActive(!view.Data.IsPartOfAnAlliance);
        }

        public override void UpdateTargetId(GalaxyObject view, Guid targetId)
        {
            base.UpdateTargetId(view, targetId);
            // Your own player gets the beacon and own colours, then returns early. This skips the
            // friend, target-indicator and captured checks below.
            if (targetId == ClientCache.OwnPlayer.Id)
            {
                _campaignBeaconModule.SpawnBeaconObject(view);
                view.SetOwnColor();
                view.SetHighlightColor(view.OwnPlayerColor);
                return;
            }

            // Own-alliance members keep the base colours, and no captured or level check is
            // started for them.
            if (view.Data.IsPartOfOwnAlliance)
            {
                return;
            }

            // A friend's colour can still be overridden by the coroutine: a captured friend
            // switches to the captured colour, while an uncaptured friend keeps the friend colour.
            if (IsOwnFriend(targetId))
            {
                view.NameText.color = view.FriendPlayerColor;
                view.SetHighlightColor(view.FriendPlayerColor);
            }

            // Portals never get the target indicator.
            if (PlayerSuggestionManager.IsTargetPlayer(targetId) && view.Data.SubType != (byte) GalaxyObjectSubType.Portal)
            {
                SetupTargetIndicator(view);
            }
            // Runs as a coroutine because the captured-planet cache may not be initialized yet.
            StartCoroutine(UpdateCapturedTarget(view, targetId));
        }

        /// <summary>
        /// Turns off the indicator's colour lerp. It enables camera scaling with positions (0,
        /// 0.55) and (0, 2.5) and a scale range of 1 to 5, then overlays the campaign target prefab
        /// in CampaignPlayerTargetSpriteColor.
        /// </summary>
        private void SetupTargetIndicator(GalaxyObject view)
        {
            view.IndicatorGraphics.GetComponent<LerpColorWithCamera>().enabled = false;
            view.IndicatorGraphics.GetComponent<ScaleWithCamera>().LerpPosition = true;
            view.IndicatorGraphics.GetComponent<ScaleWithCamera>().SetPosition(new Vector3(0, 0.55f), new Vector3(0, 2.5f));
            view.IndicatorGraphics.GetComponent<ScaleWithCamera>().SetScale(1, 5);
            view.IndicatorGraphics.GetComponent<ScaleWithCamera>().enabled = true;
            view.IndicatorGraphics.SetActive(true);
            ActivateOverriddenIndicatorGraphics(view, CampaignPlayerTargetSpriteColor, CampaignPlayerTargetIndicatorPrefab);
        }

        /// <summary>
        /// A player counts as a friend only if they appear in the current friend list with Accepted
        /// status. Entries with a null Status are skipped.
        /// </summary>
        private static bool IsOwnFriend(Guid playerId)
        {
            return FriendList.Instance.CurrentFriends.Any(
                f => f.Status != null && (f.Id == playerId && f.Status == FriendStatus.Accepted));
        }

        public override void UpdateSubType(GalaxyObject view, byte subType)
        {
            base.UpdateSubType(view, subType);
            // Portals never show the highlight, whatever UpdateType set.
            if (view.Data.SubType == (byte) GalaxyObjectSubType.Portal)
            {
                view.ToggleHighlightActive(false);
            }
        }

        private IEnumerator UpdateCapturedTarget(GalaxyObject view, Guid targetId)
        {
            // Portals skip all captured and level handling.
            if (view.Data.SubType == (byte) GalaxyObjectSubType.Portal)
            {
                yield break;
            }
            // Polls once per frame until the cache is initialized, with no timeout.
            while (!ClientCache.OwnCapturedPlanets.IsInitialized)
            {
                yield return null;
            }
            // A captured player's name and its shadow are replaced by the localized conquered
            // label in the captured colour. The container is re-centred because the text changed.
            // The highlight colour is set only outside alliances, and the coroutine ends here.
            if (ClientCache.OwnCapturedPlanets.IsPlayerCaptured(targetId))
            {
                view.NameText.text = view.NameTextShadow.text =
                    LocalizationManager.Instance.GalaxyMap.ConqueredPlayer;
                view.NameText.color = view.CapturedColor;
                view.InfoContainer.GetComponent<AutoCenterMeshes>().ReCenter();
                if (!view.Data.IsPartOfAnAlliance)
                {
                    view.SetHighlightColor(view.CapturedColor);
                }
                yield break;
            }

            // Own-alliance members and friends get no level-difference highlight.
            if (view.Data.IsPartOfOwnAlliance || IsOwnFriend(view.Data.TargetId))
            {
                yield break;
            }

            // The target type is derived from your own level compared with this player's level.
            var mapTargetType = MapTargetSystemLogic.GetPlayerTargetType(ClientCache.OwnPlayer.Level, view.Data.Level);
            foreach (var colorDefinition in MapTargetTypeColorDefinitions)
            {
                if (colorDefinition.TargetType != mapTargetType)
                {
                    continue;
                }
                // For an alliance member, the slot graphics at its slot index in the master
                // alliance object are toggled. For a player without an alliance, their own
                // highlight is turned off instead. Either way, the level-difference highlight is
                // then shown in the matching colour.
                if (view.Data.IsPartOfAnAlliance)
                {
                    GalaxyObject alliance = view.Data.GetMasterAllianceObject as GalaxyObject;
                    if (alliance != null)
                    {
                        alliance.AllianceSlotManager.GetSlotAt(view.Data.SlotIndex).ToggleSlotGraphics(false, true, GalaxyObjectType.Player, 0, 0);
                    }
                }
                else
                {
                    view.ToggleHighlightActive(false);
                }
                view.PlanetTargetController.ToggleLevelDiffHighlightActive(true);
                view.PlanetTargetController.SetLevelDiffHighlightColor(
                    colorDefinition.Color);
                break;
            }
        }

        public override void HandleInteraction(GalaxyObject view, GalaxyObjectActions interaction)
        {
            base.HandleInteraction(view, interaction);

            // A portal tap only logs a metric and offers none of the actions below.
            if (view.Data.SubType == (byte) GalaxyObjectSubType.Portal)
            {
                MetricsWrapper.LogMetrics("galaxyMap:portalTapped", 1f);
                return;
            }

            // The view's target id is refreshed before it is compared below.
            view.UpdateTargetId();
            // Your own player gets the manage button, a captured player gets the loot info popup,
            // and anyone else gets scouting.
            if (view.Data.TargetId == ClientCache.OwnPlayer.Id)
            {
                interaction.ManageButton.gameObject.SetActive(true);
            }
            else if (ClientCache.OwnCapturedPlanets.IsPlayerCaptured(view.Data.TargetId))
            {
                interaction.EnableLootInfoPopup(view);
            }
            else
            {
                interaction.EnableScoutInteraction();
            }
        }

        public override void Reset(GalaxyObject view)
        {
            base.Reset(view);
            // Removes the beacon spawned in UpdateTargetId for your own player.
            _campaignBeaconModule.DestroyBeaconObject(view);
        }

        public void HandleBeaconInteraction(GalaxyObject view)
        {
            // On a beacon tap, navigation is started first, then the ripple animation and the
            // selected effect on this view.
            _campaignBeaconModule.ActivateNavigation();
            _campaignBeaconModule.ActivateRippleAnimation(view);
            _campaignBeaconModule.StartSelectedEffect(view);
        }

        public void HandleBeaconDeactivation()
        {
            _campaignBeaconModule.DeactivateNavigation();
        }
    }
}
