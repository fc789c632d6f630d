/*
 * Fills the relic info panel for a selected galaxy object and lets the player sell the relic.
 * Display stores the object, clears the info list and starts a coroutine that reads the relic
 * record from the alliance cache. If the record is not cached, the coroutine requests it and waits
 * frame by frame, showing a loading indicator meanwhile. Once the record is present, DisplayInfo
 * sets the name, icon, description and sell button, and DisplayProperties adds a boost line per
 * relic family plus health and rarity lines through the displayProperty overloads. SellRelic reads
 * the record and object that Display stored, so it expects Display to have finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using Common.Constants;
using Common.Enum;
using Common.Localization;
using Common.Logic;
using LpClient.Alliance;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GameEvents;
using LpClient.GUI;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.LoadScene;
using LpClient.Localization;
using LpClient.Metrics;
using LpClient.UIRevamped;
using LpClient.UIRevamped.AllianceInfo;
using LpClient.UIRevamped.BuildingInfo;
using LpClient.UIRevamped.Currency;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;
using Common.NetworkCodes;

namespace LpClient.UIRevamped.Relic
{
    public class RelicInfoDisplayer : DisplayerCallee
    {
        /// <summary>
        /// Panel body; hidden while a missing relic record is requested, and shown again once the
        /// record arrives.
        /// </summary>
        public GameObject Content;

        public UILabel BuildingName;
        public RelicBuildingIcon IconSprite;
        public ListEntries InfoEntries;
        public UILabel InfoDescription;
        public UILabel BoostDescription;
        public CurrencyIcon CurrencyIcon;

        public UIButton SellButton;
        public UILabel SellPrice;

        /// <summary>
        /// Relic record for the selected object; null until the cache lookup or the request
        /// callback sets it, and the coroutine polls this field for non-null.
        /// </summary>
        private RelicCommon _relicCommon;
        /// <summary>
        /// Object passed to Display; its Data supplies the relic id, subtype, level and alliance
        /// membership used by every later step.
        /// </summary>
        private GalaxyObject _selectedObject;
        private SynchronousLoadingDisplayer _loadingDisplayer;

        /// <summary>
        /// Spawns the loading displayer through the UI spawner on first access and reuses that same
        /// instance afterwards.
        /// </summary>
        private SynchronousLoadingDisplayer Loading
        {
            get
            {
                if (_loadingDisplayer == null)
                    _loadingDisplayer = SingletonMonoBehaviourSimple<LpClient.UIRevamped.UiSpawner.UiSpawner>.Instance.Spawn<SynchronousLoadingDisplayer>();
                return _loadingDisplayer;
            }
        }
        /// <summary>
        /// Checks permission first, then relic state. Only a permitted sale of a relic that is
        /// neither Raided nor InRaid reaches the confirm popup; otherwise a one-button popup
        /// explains the refusal.
        /// </summary>
        public void SellRelic()
        {
            var isAllowedToSellRelics = AlliancePermission.IsAllowedTo(AlliancePermission.Constant.SellRelic);
            var canSell = _relicCommon.State != (byte)RelicState.Raided && _relicCommon.State != (byte)RelicState.InRaid;

            if (isAllowedToSellRelics)
            {
                if (canSell)
                {
                    var popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnTwoButtonPopup(PopupType.SellingRelic);
                    // Nothing is sent until the player accepts. Accepting fires the sell event
                    // with the relic's level, type and target id, and both the success and the
                    // reverse callback hide this panel.
                    popup.AcceptButton.onClick.Add(new EventDelegate(() =>
                    {
                        Events.Fire(new AllianceSellRelicEvent(_relicCommon.Level, (RelicType)_relicCommon.RelicType, _selectedObject.Data.TargetId)
                        {
                            callBack = success => { gameObject.SetActive(false); },
                            ReverseCallBack = (e, s) => {gameObject.SetActive(false); }
                        });
                        // Map selection is cancelled right after the event is fired, without
                        // waiting for either callback.
                        MapTouchHandler.Instance.CancelSelecting();
                    }));
                }
                else
                    SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(PopupType.CannotSellRaidedRelic);
            }
            else
                SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(PopupType.UnAuthorizedAction);
        }

        /// <summary>
        /// The info list is cleared before the coroutine starts, so lines from the previously shown
        /// relic do not remain next to the new ones.
        /// </summary>
        public void Display(GalaxyObject selectedObject)
        {
            MetricsWrapper.LogUiMetrics("info:relic");
            _selectedObject = selectedObject;
            CurrencyIcon.SetIcon(CurrencyType.ry);
            InfoEntries.ClearEntriesAndPool();
            StartCoroutine(GetRelicCommon());
        }

        private IEnumerator GetRelicCommon()
        {
            // The relic id is the selected object's target id, and the alliance id comes from its
            // master alliance object; that alliance's cached data is searched for the relic.
            var relicId = _selectedObject.Data.TargetId;
            var allianceId = _selectedObject.Data.GetMasterAllianceObject.Data.TargetId;

            var allianceData = ClientCache.AllianceCache.GetAllianceData(allianceId);

            Loading.SetState(true);
            Loading.SetIconPosition(Vector3.zero);

            // The cache is tried first. On a miss the body is hidden and a request is made whose
            // callback stores the result in _relicCommon.
            _relicCommon = allianceData.GetRelicById(relicId);
            if (_relicCommon == null)
            {
                Content.SetState(false);
                allianceData.GetRelics(relicId, r => { _relicCommon = r; });
            }

            // Yields one frame per pass for as long as _relicCommon stays null, so the panel is
            // filled only after the cache or the callback has set it.
            while (_relicCommon == null)
                yield return null;

            Loading.SetState(false);
            Content.SetState(true);
            // Both display steps run only after the record exists, because both read _relicCommon.
            DisplayInfo();
            DisplayProperties();
        }

        private void DisplayInfo()
        {
            // Name, icon and description come from the selected object's subtype; the record is
            // read only for its state.
            var shapeShift = LocalizationManager.Instance.GetRelicLocalizationData((RelicType)_selectedObject.Data.SubType);
            IconSprite.SetIcon((RelicType)_selectedObject.Data.SubType);
            BuildingName.text = shapeShift.RelicName;
            InfoDescription.text = shapeShift.InfoDescription;

            var isRelicOnOwnPlanet = _selectedObject.Data.IsPartOfOwnAlliance;
            var isAllowedToSellRelics = AlliancePermission.IsAllowedTo(AlliancePermission.Constant.SellRelic);

            // Stays false for relics outside the own alliance. For own relics it is true unless
            // the state is Raided or InRaid.
            var isRelicInAnyState = false;

            if (isRelicOnOwnPlanet)
                isRelicInAnyState = _relicCommon.State != (byte)RelicState.Raided && _relicCommon.State != (byte)RelicState.InRaid;

            var relicValue = RelicLogic.GetRelicValue((RelicType)_selectedObject.Data.SubType);

            // The button is shown only for own-alliance relics. It is enabled only when ownership,
            // permission and state all pass; SellRelic repeats the permission and state checks on
            // click.
            SellButton.gameObject.SetActive(_selectedObject.Data.IsPartOfOwnAlliance);
            SellButton.SetIsEnabled(isRelicOnOwnPlanet && isAllowedToSellRelics && isRelicInAnyState);
            // The price depends only on the relic type and is formatted without decimals.
            SellPrice.text = relicValue.ToString("0");
        }

        private void DisplayProperties()
        {
            var boost = _relicCommon.Boost;
            // Stays BuildingPlaceholder when the subtype matches no case below, and that value is
            // then used for the building constant lookup.
            var buildingType = BuildingType.BuildingPlaceholder;

            var relicRarity = RelicLogic.GetRelicRarityType((RelicType)_selectedObject.Data.SubType);
            var shapeShift = (GalaxyObjectShapeShifter.Instance.GetShapeShifter(GalaxyObjectType.Relic) as RelicShape);
            var boostString = string.Empty;

            switch ((RelicType)_selectedObject.Data.SubType)
            {
                // Intelligence Station
                case RelicType.IntelligenceI:
                case RelicType.IntelligenceII:
                case RelicType.IntelligenceIII:
                    boostString = LocalizationManager.Instance.UITexts.BubbleTexts.RelicRaidNoticeDelay;
                    // The intelligence boost is a number of seconds, shown as a formatted time
                    // span; a boost of 90 is passed as a 90-second span.
                    displayProperty(LocalizationManager.Instance.GenericStation.EnemyRaidNoticeDelay, LineIconType.Timer, TimeFormatter.ConvertTimeSpan(TimeSpan.FromSeconds(boost)),
                        boostString);
                    buildingType = BuildingType.IntelligenceStation;
                    break;
                // Building Improvements
                case RelicType.BuildingI:
                case RelicType.BuildingII:
                case RelicType.BuildingIII:
                    boostString = LocalizationManager.Instance.UITexts.BubbleTexts.RelicDefenceBoost;
                    // Defence and reward boosts are percentages shown with no decimals; a boost of
                    // 15 shows as "15 %".
                    displayProperty(LocalizationManager.Instance.GenericStation.StationDefenceBoost, LineIconType.Shield, string.Concat(boost.ToString("0"), " ", "%"), boostString);
                    buildingType = BuildingType.DefenceStation;
                    break;
                // Reward
                case RelicType.RewardI:
                case RelicType.RewardII:
                case RelicType.RewardIII:
                    boostString = LocalizationManager.Instance.UITexts.BubbleTexts.RelicBonusAttackReward;
                    displayProperty(LocalizationManager.Instance.GenericStation.BonusAttackReward, LineIconType.Credit, string.Concat(boost.ToString("0"), " ", "%"), boostString);
                    buildingType = BuildingType.ReactorStation;
                    break;
                // Combat
                case RelicType.CombatI:
                case RelicType.CombatII:
                case RelicType.CombatIII:
                    // Combat relics add no boost line; they only choose the repair station for the
                    // health line.
                    buildingType = BuildingType.RepairStation;
                    break;
            }

            var conf = Conf.Instance.GetBuildingConstant(buildingType);

            // The alliance used here is the one cached for the currently selected galaxy object,
            // and its station list feeds the station bonus level.
            var selectedId = ClientCache.CurrentSelectedGalaxyObjectAllianceId;
            var alliance = ClientCache.AllianceCache.GetAllianceData(selectedId);
            var currentBoonLevel = ClientCache.OwnPlayer.CurrentBoonLevel;
 
            //This is to get the building Station BonusType from enemy base so that we can show correct relics info during attack, when in battle sim
            var buildingStationBonusLevel = BuildingInfoDisplayer.GetStationBonusLevel(ClientCache.CurrentSelectedPlayer, alliance.Stations, AllianceStationType.DefenceStation);
            // The boon total is a sum of percentages, so it is divided by 100 before it scales
            // base health, like the station bonus below.
            var totalBoon = GetBoonBonusPercentage(currentBoonLevel, "health");
            // Boon extra equals the summed percentage divided by 100, times base health at the
            // relic's level. A total of 10 on a base of 5000 adds 500.
            var totalHealth = (totalBoon / 100f) * conf.MaxHealth[_selectedObject.Data.Level];

            // The station bonus adds the defence health percentage for the station bonus level.
            // For example, 20 on the same 5000 base adds 1000, giving +1500 in all.
            totalHealth += conf.MaxHealth[_selectedObject.Data.Level] * (Conf.Instance.BoostConstant.DefenceBoostConstant.HealthBoostPercentage[buildingStationBonusLevel] / 100f);
            // Base health is the value and the summed extra is the added part; the overload drops
            // the added part when it is 0 or below.
            displayProperty(LocalizationManager.Instance.GenericStation.Health, LineIconType.Health, conf.MaxHealth[_selectedObject.Data.Level], totalHealth);

            var rarityName = LocalizationManager.Instance.GenericStation.GetRarity(relicRarity).RarityName;
            // Rarity is tinted with the relic shape's colour for that rarity and has no added
            // value.
            displayProperty(LocalizationManager.Instance.GenericStation.Rarity, LineIconType.RelicRarity, rarityName, string.Empty, shapeShift.GetRelicRarityColor(relicRarity));
        }


        /// <summary>
        /// Overload for lines with no caller-given explain text; the bubble text for the icon type
        /// is used instead.
        /// </summary>
        private void displayProperty(string pre, LineIconType iconType, string value, string valueAdded, Color? valueColor = null)
        {
            displayProperty(pre, iconType, value, valueAdded, LocalizationManager.Instance.UITexts.BubbleTexts.GetBubble(iconType), valueColor);
        }
        /// <summary>
        /// Numeric overload used for health; the value is formatted without decimals, and the icon
        /// type's bubble becomes the explain text.
        /// </summary>
        private void displayProperty(string pre, LineIconType iconType, int value, float valueAdded)
        {
            displayProperty(pre, iconType, value.ToString("0"), valueAdded, LocalizationManager.Instance.UITexts.BubbleTexts.GetBubble(iconType));
        }
        private void displayProperty(string pre, LineIconType iconType, string value, string relicExplainText)
        {
            displayProperty(pre, iconType, value, string.Empty, relicExplainText);
        }
        /// <summary>
        /// The added value is shown with a plus sign and no decimals only when positive, so 1500
        /// becomes "+1500"; 0 or a negative value shows nothing.
        /// </summary>
        private void displayProperty(string pre, LineIconType iconType, string value, float valueAdded, string relicExplainText)
        {
            if (valueAdded <= 0)
                displayProperty(pre, iconType, value, string.Empty, relicExplainText);
            else
                displayProperty(pre, iconType, value, "+" + valueAdded.ToString("0"), relicExplainText);
        }
        /// <summary>
        /// Every overload ends here. The line is appended to InfoEntries without clearing, so only
        /// the clear in Display keeps lines from piling up.
        /// </summary>
        private void displayProperty(string pre, LineIconType iconType, string value, string valueAdded, string relicExplainText, Color? valueColor = null)
        {
            var data = new InfoLineEntryData
            {
                Pre = pre,
                Info = value,
                AdditionalInfo = valueAdded,
                Type = iconType,
                ValueColor = valueColor,
                ExplainText = relicExplainText,
            };

            InfoEntries.DisplayAdditional(data);
        }

        /// <summary>
        /// Only "damage" and "health" select a constant table; any other type string returns 0.
        /// </summary>
        public static float GetBoonBonusPercentage(int boonLevel, string type)
        {
            if (type == "damage")
                return GetBoonBonusPercentage(boonLevel, Conf.Instance.BoonSystemConstant.DamageIncrease);

            if (type == "health")
                return GetBoonBonusPercentage(boonLevel, Conf.Instance.BoonSystemConstant.HealthIncreasePercentage);

            return 0;
        }

        /// <summary>
        /// Sums one table entry per boon level, reusing the last entry once the level passes the
        /// table length. Table {5, 10} at level 3 gives 5 + 10 + 10 = 25. A level of 0 or below
        /// gives 0, and a positive level needs a table with at least one entry.
        /// </summary>
        public static float GetBoonBonusPercentage(int boonLevel, int[] bonusConstants)
        {
            float total = 0;

            for (var i = 0; i < boonLevel; i++)
                total += bonusConstants[Mathf.Min(i, bonusConstants.Length - 1)];

            return total;
        }
    }
}
