/*
 * Drives how a relic object looks and behaves on the galaxy map. Awake fills GraphicsTable keyed
 * by RelicType. UpdateCustom replaces the pooled rarity label, which takes its name from
 * localization and its colour from RelicRarityGraphics. A relic in the overflow slot also orbits
 * its master alliance object. UpdateRelic dims the graphics and adds galaxy bookmarks depending on
 * the relic state. Interaction always shows info and adds manage for your own alliance or scout
 * otherwise. Reset returns the label to the pool and removes the disabled icon.
 */
using System;
using System.Collections.Generic;
using Common.Enum;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GalaxyMap.UI;
using LpClient.Localization;
using LpClient.UIRevamped.Relic;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes
{
    public class RelicShape : SubTypeDependentShape
    {
        [Header("Graphics Settings")]
        public RelicGraphics[] Graphics;

        [Header("Type Specific Settings")]
        public Sprite OwnRelicUnderRaidSprite;
        /// <summary>
        /// Rarity to colour table read by GetRelicRarityColor. Every rarity a relic can have needs
        /// an entry here, or that lookup throws.
        /// </summary>
        public RelicRarityGraphic[] RelicRarityGraphics;

        public AnimationCurve RelicIntroductionZoomOutCurve;
        public AnimationCurve RelicIntroductionZoomInCurve;
        public GameObject RelicFirework;
        public GameObject NewRelicTextCanvas;

        [Header("Interactive UI Panels")]
        public GameObject RelicInfoContainer;

        [Serializable]
        public class RelicGraphics : TypeGraphics<CommonData.TypeEnums.RelicType>
        {
        }

        [Serializable]
        public class RelicRarityGraphic
        {
            public CommonData.TypeEnums.RelicRarityType Rarity;
            public Color Color;
        }

        public override GalaxyObjectType Type
        {
            get
            {
                return GalaxyObjectType.Relic;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            GraphicsTable = this.FillTypeGraphicsTable<CommonData.TypeEnums.RelicType>(Graphics);
        }

        public override void HandleInfoButtonOnClick(GenericWorldSpaceButton caller, GalaxyObject selectedObject)
        {
            base.HandleInfoButtonOnClick(caller, selectedObject);
            // After the base handling, spawns the relic info panel from RelicInfoContainer and
            // hands it the clicked button and the selected object.
            var relicInfoDisplayerRevamped = SpawnUi(RelicInfoContainer).GetComponent<RelicInfoDisplayer>();
            relicInfoDisplayerRevamped.Caller = caller;
            relicInfoDisplayerRevamped.Display(selectedObject);
        }

        public override void UpdateCustom(GalaxyObject view, byte custom)
        {
            base.UpdateCustom(view, custom);
            // The rarity label is rebuilt on every custom update, and overflow orbiting is checked
            // after it.
            HandleRelicRarity(view);
            HandleRelicOverflowComponent(view);
        }

        /// <summary>
        /// Prefab for the rarity label. Its name is also the child name RemoveRelicRarityLabel
        /// searches for.
        /// </summary>
        [SerializeField]
        public GameObject RelicRarityLabelPrefab;

        private void HandleRelicRarity(GalaxyObject view)
        {
            // Clears any existing label first, so repeated updates do not stack labels on the same
            // relic.
            RemoveRelicRarityLabel(view);

            // The sub type byte is cast to RelicType. The rarity comes from relic logic and the
            // display name from localization.
            var rarity = Common.Logic.RelicLogic.GetRelicRarityType((CommonData.TypeEnums.RelicType)view.Data.SubType);
            var rarityName = LocalizationManager.Instance.GetRelicLocalizationData((CommonData.TypeEnums.RelicType) view.Data.SubType).RarityName;

            var rarityLabelObject = SingletonMonoBehaviourSimple<Utility.Pooling.PrefabPoolManager>.Instance.Spawn(RelicRarityLabelPrefab);
            // Renamed to the prefab's name so the Find by name in RemoveRelicRarityLabel matches
            // it.
            rarityLabelObject.name = RelicRarityLabelPrefab.name;
            // Passing false keeps the label's local transform values, so it sits relative to the
            // relic.
            rarityLabelObject.transform.SetParent(view.transform, false);
            rarityLabelObject.GetComponent<RelicRarityLabel>().Init(Camera.main, rarityName, GetRelicRarityColor(rarity));
        }

        private void HandleRelicOverflowComponent(GalaxyObject view)
        {
            // Only a relic in the overflow slot index orbits; all others return here.
            if (view.Data.SlotIndex != (byte)RelicOverflowSlot.Index)
            {
                return;
            }

            // The orbiter is attached to the master alliance object, and the orbit starts after
            // that.
            view.AddOrbiterComponent(view.Data.GetMasterAllianceObject as GalaxyObject);
            view.StartRelicOrbiting();
        }

        /// <summary>
        /// Linear search that returns the colour of the first entry with the given rarity. If no
        /// entry matches, it throws KeyNotFoundException, which also makes HandleRelicRarity fail.
        /// </summary>
        public Color GetRelicRarityColor(CommonData.TypeEnums.RelicRarityType rarity)
        {
            foreach (var rarityGraphic in RelicRarityGraphics)
            {
                if (rarityGraphic.Rarity != rarity)
                {
                    continue;
                }

                return rarityGraphic.Color;
            }
            throw new KeyNotFoundException();
        }

        public override void UpdateRelic(GalaxyObject view, RelicCommon relicCommon)
        {
            base.UpdateRelic(view, relicCommon);
            // Dimming is cleared on every update, and only the states below turn it back on.
            ToggleDisabledGraphics(view, false);

            // Own-alliance relics are bookmarked as own alliance raids, and all others as other
            // relics.
            GalaxyBookmarkType type = view.Data.IsPartOfOwnAlliance
                ? GalaxyBookmarkType.OwnAllianceRelicRaid
                : GalaxyBookmarkType.OtherRelic;

            // UnderRaid and Raided dim the relic and add a bookmark. OnCooldown only dims it, and
            // Captured only bookmarks it. Any other state resets the sprite colour to white.
            switch ((CommonData.TypeEnums.RelicState)relicCommon.State)
            {
                case CommonData.TypeEnums.RelicState.UnderRaid:
                case CommonData.TypeEnums.RelicState.Raided:
                    ToggleDisabledGraphics(view, true);
                    SingletonMonoBehaviourSimple<GalaxyMap.Manager.GalaxyBookmarkManager>.Instance
                        .AddGalaxyBookmark(type, view.Data.ClusterId, view.Data.AreaIndex, relicCommon.RelicId);
                    break;
                case CommonData.TypeEnums.RelicState.OnCooldown:
                    ToggleDisabledGraphics(view, true);
                    break;
                case CommonData.TypeEnums.RelicState.Captured:
                    SingletonMonoBehaviourSimple<GalaxyMap.Manager.GalaxyBookmarkManager>.Instance
                        .AddGalaxyBookmark(type, view.Data.ClusterId, view.Data.AreaIndex, relicCommon.RelicId);
                    break;
                default:
                    view.SpriteRenderer.color = Color.white;
                    break;
            }
        }

        public override void HandleInteraction(GalaxyObject view, GalaxyObjectActions interaction)
        {
            base.HandleInteraction(view, interaction);

            interaction.InfoButton.gameObject.SetActive(true);

            // Own-alliance relics get the manage button and other relics get scouting; the info
            // button is shown in both cases.
            if (view.Data.IsPartOfOwnAlliance)
            {
                interaction.ManageButton.gameObject.SetActive(true);
            }
            else
            {
                interaction.EnableScoutInteraction();
            }
        }

        public override void Reset(GalaxyObject view)
        {
            base.Reset(view);
            // Returns the rarity label to the pool when the view is reset.
            RemoveRelicRarityLabel(view);
            RemoveDisabledIcon(view);
        }

        private void RemoveRelicRarityLabel(GalaxyObject view)
        {
            // Searches the relic's direct children by the prefab name. If no label is found, there
            // is nothing to recycle.
            var rarityLabel = view.transform.Find(RelicRarityLabelPrefab.name);
            if (rarityLabel == null)
            {
                return;
            }
            SingletonMonoBehaviourSimple<Utility.Pooling.PrefabPoolManager>.Instance.Recycle(rarityLabel.gameObject);
        }
    }
}
