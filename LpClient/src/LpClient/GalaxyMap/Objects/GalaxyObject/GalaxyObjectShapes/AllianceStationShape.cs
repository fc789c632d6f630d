/*
 * Renders alliance stations and routes their interactions. Awake builds the subtype graphics
 * table. UpdateStation turns the station record's state and upgrade flag into icons, disabled or
 * broken graphics, tint and galaxy bookmarks, and writes the station level back into the model.
 * HandleInteraction chooses action buttons from own-alliance membership, state, maximum upgrade
 * level and alliance permissions. HandleInfoButtonOnClick spawns one of three info panels.
 * Construction and repair icons are pooled children of the view's Graphics object, found again by
 * name, and Reset recycles them.
 */
using System;
using Common.Constants;
using Common.Enum;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Audio;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GalaxyMap.UI;
using LpClient.Utility.Generic;
using LpClient.Utility.Pooling;
using UnityEngine;
using LpClient.GameEvents;
using LpClient.UIRevamped.AllianceInfo;
using LpClient.UIRevamped.StationBuildingInfo;
using LpClient.UIRevamped.WarpGate;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes
{
    public class AllianceStationShape : SubTypeDependentShape
    {
        [Serializable]
        public class StationGraphics : TypeGraphics<AllianceStationType>
        {
            public Texture[] AllianceRingEffectTexture;
            public Color AllianceRingEffectTint;
            public Color AllianceRingParticleTint;
        }

        [Serializable]
        public class BrokenStationGraphic
        {
            public Sprite BrokenSprite;
            public AllianceStationType Type;
        }

        #region Public Members

        [Header("Graphics Settings")]
        public StationGraphics[] Graphics;

        [Header("Type Specific Settings")]
        public GameObject ConstructingIcon;

        public Sprite OwnStationUnderRaidSprite;
        public GalaxyObjectGraphics BrokenGraphics;
        public GameObject UnderRepairIcon;

        [Header("Interactive UI Panels")]
        public GameObject AllianceStationInfoContainer;

        public GameObject AllianceInfoContainer;
        public GameObject WarpGateInfoContainer;

        #endregion

        private StationEffectHandler _stationEffectHandler;

        public override GalaxyObjectType Type
        {
            get { return GalaxyObjectType.AllianceStation; }
        }

        protected override void Awake()
        {
            base.Awake();
            // Maps each station subtype to its entry in Graphics; this has to be in place before
            // any subtype update reads GraphicsTable.
            GraphicsTable = FillTypeGraphicsTable(Graphics);
            // Taken from this same GameObject; HandleInteraction relies on it being present.
            _stationEffectHandler = GetComponent<StationEffectHandler>();
        }

        public override void HandleInfoButtonOnClick(GenericWorldSpaceButton caller, GalaxyObject selectedObject)
        {
            base.HandleInfoButtonOnClick(caller, selectedObject);

            // When Alliance is null, every station other than the Sun falls through to the plain
            // station panel.
            var ownAlliance = ClientCache.AllianceCache.OwnAllianceData.Alliance;

            // The Sun always opens alliance info. A WarpGate opens its own panel only when it
            // stands in the own alliance's cluster and area, so a foreign warp gate shows the
            // station panel.
            if (selectedObject.Data.SubType == (byte)AllianceStationType.Sun)
                DisplayAllianceInfo(caller, selectedObject);
            else if (ownAlliance != null && selectedObject.Data.ClusterId == ownAlliance.ClusterId && selectedObject.Data.AreaIndex == ownAlliance.AreaId)
            {
                if (selectedObject.Data.SubType == (byte)AllianceStationType.WarpGate)
                    DisplayWarpGateInfo(caller, selectedObject);
                else
                    DisplayStationInfo(caller, selectedObject);
            }
            else
                DisplayStationInfo(caller, selectedObject);
        }

        /// <summary>
        /// Each Display method spawns its panel prefab, gives it the pressed button as Caller, and
        /// then fills it from the selected object.
        /// </summary>
        public void DisplayStationInfo(GenericWorldSpaceButton caller, GalaxyObject selectedObject)
        {
            var infoDisplayer = SpawnUi(AllianceStationInfoContainer).GetComponent<StationBuildingInfoDisplayer>();
            infoDisplayer.Caller = caller;
            infoDisplayer.Display(selectedObject);
        }

        public void DisplayWarpGateInfo(GenericWorldSpaceButton caller, GalaxyObject selectedObject)
        {
            var infoDisplayer = SpawnUi(WarpGateInfoContainer).GetComponent<WarpGateInfoDisplayer>();
            infoDisplayer.Caller = caller;
            infoDisplayer.Display(selectedObject);
        }

        public void DisplayAllianceInfo(GenericWorldSpaceButton caller, GalaxyObject selectedObject)
        {
            var infoDisplayer = SpawnUi(AllianceInfoContainer).GetComponent<AllianceInfoView>();
            infoDisplayer.Caller = caller;
            infoDisplayer.Display(selectedObject);
        }

        public override void UpdateSubType(GalaxyObject view, byte subType)
        {
            base.UpdateSubType(view, subType);

            // Sun only: the indicator is lifted to local (0, 4), its color lerp runs forward, it
            // scales with the camera, and the info container is hidden. Other subtypes keep what
            // the base update applied.
            if (subType == (byte)AllianceStationType.Sun)
            {
                view.IndicatorGraphics.transform.localPosition = new Vector2(0f, 4f);
                view.IndicatorGraphics.GetComponent<LerpColorWithCamera>().IsReverseLerp = false;
                view.IndicatorGraphics.GetComponent<ScaleWithCamera>().enabled = true;
                view.InfoContainer.SetActive(false);
            }
        }

        public override void UpdateStation(GalaxyObject view, AllianceStationCommon stationCommon)
        {
            base.UpdateStation(view, stationCommon);

            // Cleared first so that a previous Inactive or Broken look does not carry into the new
            // state. With a null record, this is the only change made.
            ToggleDisabledGraphics(view, false);

            if (stationCommon != null)
            {
                // Goes through the model's Level setter, so the view is told about the new level
                // as well.
                view.Data.Level = (byte)stationCommon.Level;
                // Burning counts as under raid: it shows the repair icon and suppresses both
                // construction indicators.
                var isUnderRaid = stationCommon.State == (byte)StationState.Burning;
                var isUnderUpgrade = stationCommon.IsUpgrading;

                ToggleRepairingIcon(view, isUnderRaid);
                view.UnderContruction.gameObject.SetActive(isUnderUpgrade && !isUnderRaid);

                // Example: an Inactive station that is upgrading shows the UnderContruction object
                // but no construction icon. Further down it gets disabled graphics and a bookmark.
                var withoutPower = stationCommon.State == (byte)StationState.Inactive || stationCommon.State == (byte)StationState.Broken;

                // The construction icon also needs power; Inactive and Broken stations do not show
                // it.
                ToggleConstructionIcon(view, isUnderUpgrade && !isUnderRaid && !withoutPower);

                // Bookmarks added below are of type Alliance for own-alliance stations and Enemy
                // otherwise, keyed by cluster, area and station Id.
                var targetType = view.Data.IsPartOfOwnAlliance ? GalaxyBookmarkType.Alliance : GalaxyBookmarkType.Enemy;

                // Inactive and Raiding add a bookmark, Inactive and Broken get disabled graphics,
                // Destroyed and Burning swap in BrokenGraphics, and Normal resets the tint to
                // white. Any other state changes nothing here.
                switch ((StationState)stationCommon.State)
                {
                    case StationState.Inactive:
                        ToggleDisabledGraphics(view, true);
                        GalaxyBookmarkManager.Instance.AddGalaxyBookmark(targetType, view.Data.ClusterId, view.Data.AreaIndex, stationCommon.Id);
                        break;
                    case StationState.Raiding:
                        GalaxyBookmarkManager.Instance.AddGalaxyBookmark(targetType, view.Data.ClusterId, view.Data.AreaIndex, stationCommon.Id);

                        break;
                    case StationState.Broken:
                        ToggleDisabledGraphics(view, true);
                        break;
                    case StationState.Destroyed:
                    case StationState.Burning:
                    {
                        SetGraphics(view, BrokenGraphics);
                        break;
                    }
                    case StationState.Normal:
                        view.SpriteRenderer.color = Color.white;
                        break;
                }
            }
        }

        public override void HandleInteraction(GalaxyObject view, GalaxyObjectActions interaction)
        {
            base.HandleInteraction(view, interaction);

            // Level 0 stations get no info button.
            if (view.Data.Level > 0)
                interaction.InfoButton.gameObject.SetActive(true);

            // Own-alliance actions need the station record. Without it, or for a foreign station,
            // only non-Sun stations get the scout action.
            if (view.Data.IsPartOfOwnAlliance && view.Data.StationCommon != null)
            {
                var stationConstant = Conf.Instance.GetStationConstant((AllianceStationType)view.Data.SubType);

                // An upgrade can start only when none is running, the level is below the subtype's
                // MaxUpgradeLevel from Conf, and the member has UpgradeBuilding permission.
                // Donating is offered only while an upgrade runs.
                if (!view.Data.StationCommon.IsUpgrading && view.Data.Level < stationConstant.MaxUpgradeLevel && AlliancePermission.IsAllowedTo(AlliancePermission.Constant.UpgradeBuilding))
                    interaction.InitUpgradeButton.gameObject.SetActive(true);

                if (view.Data.StationCommon.IsUpgrading && AlliancePermission.IsAllowedTo(AlliancePermission.Constant.DonateToStationUpgrade))
                    interaction.DonateUpgradeButton.gameObject.SetActive(true);

                if (view.Data.SubType != (byte)AllianceStationType.Sun)
                {
                    // Repair is started on Destroyed stations and donated to on Burning ones, and
                    // each action checks its own permission.
                    if (view.Data.StationCommon.State == (byte)StationState.Destroyed &&
                        AlliancePermission.IsAllowedTo(AlliancePermission.Constant.InitiateRepair))
                        interaction.InitRepairButton.gameObject.SetActive(true);

                    if (view.Data.StationCommon.State == (byte)StationState.Burning && AlliancePermission.IsAllowedTo(AlliancePermission.Constant.DonateToStationRepair))
                        interaction.DonateRepairButton.gameObject.SetActive(true);

                    // Members without build permission get the scout action instead of Manage.
                    if (AlliancePermission.IsAllowedToBuild())
                        interaction.ManageButton.gameObject.SetActive(true);
                    else
                        interaction.EnableScoutInteraction();

                    // The effect is shown only when IsStationInactive is false. That check reads
                    // StationCommon, which the enclosing condition guarantees is non-null.
                    if (!IsStationInactive(view))
                        _stationEffectHandler.DisplayStationEffect(view);
                }
            }
            else if (view.Data.SubType != (byte)AllianceStationType.Sun)
                interaction.EnableScoutInteraction();
        }

        /// <summary>
        /// Level 0, or any of the Burning, Destroyed, Broken or Inactive states, means the station
        /// shows no effect.
        /// </summary>
        private bool IsStationInactive(GalaxyObject view)
        {
            return view.Data.StationCommon.Level == 0 || view.Data.StationCommon.State == (byte)StationState.Burning ||
                   view.Data.StationCommon.State == (byte)StationState.Destroyed ||
                   view.Data.StationCommon.State == (byte)StationState.Broken || view.Data.StationCommon.State == (byte)StationState.Inactive;
        }

        public override void Reset(GalaxyObject view)
        {
            // Removes the pooled construction and repair icons and the disabled icon, so icons
            // added for an earlier state do not stay on the view.
            base.Reset(view);
            RemoveConstructionIcon(view);
            RemoveDisabledIcon(view);
            RemoveRepairingIcon(view);
        }

        private void ToggleConstructionIcon(GalaxyObject view, bool isConstructing)
        {
            // Removing first leaves a single construction icon. The spawned copy is renamed to the
            // prefab name because RemoveConstructionIcon looks it up by that name. SetParent with
            // false keeps the local transform, and then the prefab's local position is copied.
            RemoveConstructionIcon(view);

            if (isConstructing)
            {
                var shapeIcon = SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Spawn(ConstructingIcon);
                shapeIcon.name = ConstructingIcon.name;
                shapeIcon.transform.SetParent(view.Graphics.transform, false);
                shapeIcon.transform.localPosition = ConstructingIcon.transform.localPosition;
            }
        }

        private void RemoveConstructionIcon(GalaxyObject view)
        {
            // Transform.Find with a plain name only checks direct children of view.Graphics; a
            // match goes back to the pool through Recycle.
            var existingIcon = view.Graphics.transform.Find(ConstructingIcon.name);

            if (existingIcon != null)
                SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Recycle(existingIcon);
        }

        private void ToggleRepairingIcon(GalaxyObject view, bool isRepairing)
        {
            // Same remove-then-spawn steps as the construction icon, keyed on UnderRepairIcon's
            // name.
            RemoveRepairingIcon(view);

            if (isRepairing)
            {
                var shapeIcon = SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Spawn(UnderRepairIcon);
                shapeIcon.name = UnderRepairIcon.name;
                shapeIcon.transform.SetParent(view.Graphics.transform, false);
                shapeIcon.transform.localPosition = UnderRepairIcon.transform.localPosition;
            }
        }

        private void RemoveRepairingIcon(GalaxyObject view)
        {
            var existingIcon = view.Graphics.transform.Find(UnderRepairIcon.name);

            if (existingIcon != null)
                SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Recycle(existingIcon);
        }
    }
}
