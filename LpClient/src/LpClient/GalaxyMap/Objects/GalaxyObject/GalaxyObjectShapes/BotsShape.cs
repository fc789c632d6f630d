/*
 * Renders bot planets and overseers. Type and subtype updates set the highlight and hide name and
 * level for hidden bots. A TargetId that CampaignCache identifies as an overseer restyles the
 * indicator and highlight with OverseerTint one frame later. Each level update of a non-overseer
 * starts a coroutine that waits for the own captured-planet cache. It then either marks the planet
 * as conquered or colors a level-difference highlight from the own player's level against the
 * bot's. Interaction offers loot info for captured planets and scouting for the rest.
 */
using System;
using System.Collections;
using Common.Enum;
using Common.Logic;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GalaxyMap.UI;
using LpClient.GameEvents;
using LpClient.GameSystems.Campaign;
using LpClient.GUI.Generic.AutoScripts;
using LpClient.Localization;
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes
{
    public class BotsShape : SubTypeDependentShape
    {
        [Serializable]
        public class BotsGraphics : TypeGraphics<BotsObjectType>
        {
        }

        #region Public Members

        [Header("Graphics Settings")]
        public BotsGraphics[] Graphics;

        [Header("Type Specific Settings")]
        public MapTargetTypeColorDefinition[] MapTargetTypeColorDefinitions;

        [Header("Type Specific Settings")]
        public Color OverseerTint;

        private MapTargetSystemLogic _mapTargetSystemLogic;
        private MapTargetSystemLogic MapTargetSystemLogic
        {
            // Created on first use and reused for the component's lifetime.
            get { return _mapTargetSystemLogic ?? (_mapTargetSystemLogic = new MapTargetSystemLogic()); }
        }

        #endregion

        public override GalaxyObjectType Type
        {
            get { return GalaxyObjectType.Bots; }
        }

        protected override void Awake()
        {
            base.Awake();
            GraphicsTable = FillTypeGraphicsTable(Graphics);
        }

        public override void UpdateType(GalaxyObject view, GalaxyObjectType type)
        {
            base.UpdateType(view, type);
            // Bots in an alliance slot get no highlight.
            view.ToggleHighlightActive(!view.Data.IsPartOfAnAlliance);
        }

        public override void UpdateSubType(GalaxyObject view, Byte subType)
        {
            base.UpdateSubType(view, subType);

            if (subType == (Byte)BotsObjectType.Hidden)
                view.DisableNameAndLevel();
        }

        public override void UpdateTargetId(GalaxyObject view, Guid targetId)
        {
            base.UpdateTargetId(view, targetId);
            if(CampaignCache.IsOverseer(view.Data.NewGalaxyObjectCommon))
                StartCoroutine(SetupOverseerGraphics(view));
        }

        IEnumerator SetupOverseerGraphics(GalaxyObject view)
        {
            // Yields one frame, so the restyling is applied on the frame after UpdateTargetId
            // rather than during it.
            yield return null;

            view.IndicatorGraphics.GetComponent<LerpColorWithCamera>().enabled = false;

            view.IndicatorGraphics.GetComponent<ScaleWithCamera>().LerpPosition = true;
            view.IndicatorGraphics.GetComponent<ScaleWithCamera>().SetPosition(new Vector3(0f, 1.2f), new Vector3(0f, 3.5f));
            view.IndicatorGraphics.GetComponent<ScaleWithCamera>().SetScale(1f, 5f);
            view.IndicatorGraphics.GetComponent<ScaleWithCamera>().enabled = true;
            view.IndicatorGraphics.GetComponent<SpriteRenderer>().color = OverseerTint;

            view.SetHighlightColor(OverseerTint);
        }

        public override void UpdateName(GalaxyObject view, String objectName)
        {
            base.UpdateName(view, objectName);
            if (view.Data.SubType == (Byte)BotsObjectType.Overseer)
                view.NameText.color = OverseerTint;
        }

        public override void UpdateLevel(GalaxyObject view, Byte level)
        {
            base.UpdateLevel(view, level);

            // Overseers keep their tint and skip the captured-planet check.
            if (view.Data.SubType != (Byte)BotsObjectType.Overseer)
                StartCoroutine(UpdateCapturedTarget(view));
        }
        
        private IEnumerator UpdateCapturedTarget(GalaxyObject view)
        {
            // Bots in an alliance slot get neither the captured look nor level colors.
            if (view.Data.IsPartOfAnAlliance)
                yield break;

            // Polls once per frame until the captured-planet cache is ready, since the check below
            // reads it.
            while (!ClientCache.OwnCapturedPlanets.IsInitialized)
                yield return null;

            if (ClientCache.OwnCapturedPlanets.IsBotsCaptured(view.Data.ClusterId, view.Data.AreaIndex, view.Data.SlotIndex))
            {
                // Captured: the name and its shadow become the localized conquered text in
                // CapturedColor, and the highlight takes that color. The info container is
                // re-centered because its text changed.
                view.NameText.text = view.NameTextShadow.text = LocalizationManager.Instance.GalaxyMap.ConqueredPlayer;
                view.NameText.color = view.CapturedColor;

                view.SetHighlightColor(view.CapturedColor);
                view.InfoContainer.GetComponent<AutoCenterMeshes>().ReCenter();
            }
            else
            {
                // Not captured: the target type comes from the own level against the bot level.
                // The first definition with that type replaces the normal highlight with the
                // level-difference highlight in its color. With no match, both highlights stay as
                // they were.
                var targetType = MapTargetSystemLogic.GetBotsTargetType(ClientCache.OwnPlayer.Level, view.Data.Level);

                for (var index = 0; index < MapTargetTypeColorDefinitions.Length; index++)
                {
                    var map = MapTargetTypeColorDefinitions[index];
                    if (map.TargetType == targetType)
                    {
                        view.ToggleHighlightActive(false);
                        view.PlanetTargetController.ToggleLevelDiffHighlightActive(true);
                        view.PlanetTargetController.SetLevelDiffHighlightColor(map.Color);
                        yield break;
                    }
                }
            }
        }

        public override void HandleInteraction(GalaxyObject view, GalaxyObjectActions interaction)
        {
            base.HandleInteraction(view, interaction);
            // Refreshes the name before choosing the action. The captured check here reads the
            // cache without waiting for it to finish initializing.
            view.UpdateName();

            if (ClientCache.OwnCapturedPlanets.IsBotsCaptured(view.Data.ClusterId, view.Data.AreaIndex, view.Data.SlotIndex))
                interaction.EnableLootInfoPopup(view);
            else
                interaction.EnableScoutInteraction();
        }
    }
}
