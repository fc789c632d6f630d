/*
 * Fills a world-space info panel for whichever building its TransformFollowing points at. Update
 * polls every frame and calls UpdateInfo only when the target or the target's level changes, so
 * texts are not rebuilt every frame. UpdateInfo clears all texts, then writes name, level, maximum
 * health and damage per second from the building's constants and localized templates, adding bonus
 * lines for boon level and defence boost station effects.
 */
using Common.Constants;
using Common.Localization;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Localization;
using LpClient.UIRevamped.BuildingInfo;
using LpClient.Utility;
using LpClient.WorldSpaceUI;
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.BuildingSystem.Building
{
    public class BuildingInfo : MonoBehaviour
    {
        public Text NameText;
        public Text LevelText;
        public Text HealthText;
        public Text HealthBonusText;
        public Text DamageText;
        public Text DamageBonusText;

        private TransformFollowing _buildingFollower;
        private Transform _lastTarget;
        private int _lastTargetLevel;

        private void Awake()
        {
            _buildingFollower = GetComponent<TransformFollowing>();
        }

        private void Update()
        {
            // Short-circuiting means a target change skips HasTargetInfoChanged, so
            // _lastTargetLevel still holds the previous target's level and a differing level
            // triggers one more refresh on the next frame.
            if (_buildingFollower.Target != _lastTarget || HasTargetInfoChanged())
            {
                UpdateInfo();

                _lastTarget = _buildingFollower.Target;
            }
        }

        private void UpdateInfo()
        {
            if (_buildingFollower.Target != null)
            {
                ResetTexts();

                // In Build state the name and level are hidden while the building is constructing;
                // this reads the target's BuildingConstruction component.
                if (GameStateManager.Instance.CurrentState() == GameState.GameState.Build)
                {
                    var buildingConstruction = _buildingFollower.Target.GetComponent<BuildingConstruction>();
                    NameText.SetState(!buildingConstruction.IsConstructing);
                    LevelText.SetState(!buildingConstruction.IsConstructing);
                }

                BuildingInfoWorldSpaceLocalizationData textsLocalization = LocalizationManager.Instance.BuildingWorldSpace;
                BuildingProperties properties = _buildingFollower.Target.GetComponent<BuildingProperties>();
                if (properties != null && properties.BuildingCommon != null)
                {
                    BuildingConstant constants = Conf.Instance.GetBuildingConstant((BuildingType)properties.BuildingCommon.Type);
                    BuildingLocalizationData buildingLocalization = LocalizationManager.Instance.GetBuildingLocalizationData(properties.Type);
                    setText(NameText, buildingLocalization.BuildingName);

                    // The template's Level placeholder is replaced by the number; level 0 shows no
                    // level text.
                    string levelText = StringLogic.Process(textsLocalization.Level, new[] { "Level", properties.BuildingCommon.Level.ToString() });
                    setText(LevelText, properties.BuildingCommon.Level > 0 ? levelText : string.Empty);

                    // Types with no health or damage table keep those lines empty from ResetTexts.
                    if (constants.MaxHealth != null && constants.MaxHealth.Length > 0)
                    {
                        int maxHealth = constants.MaxHealth[properties.BuildingCommon.Level];
                        setText(HealthText, StringLogic.Process(textsLocalization.Health, new[] { "Health", maxHealth.ToString("0") }));

                        // The bonus is the boon bonus plus max health times the station boost:
                        // with 1000 max health, a boon bonus of 50 and a boost of 0.1 the total is
                        // 150, shown as +150. Below 1 the bonus line stays empty.
                        float healthBonus = BuildingInfoDisplayer.GetBoonBonus(ClientCache.CurrentSelectedPlayer.CurrentBoonLevel, maxHealth, LineIconType.Health);
                        healthBonus += maxHealth * BuildingInfoDisplayer.GetDefenceBoostStationBoost(LineIconType.Health);
                        if (healthBonus >= 1f)
                        {
                            setText(HealthBonusText, "+" + healthBonus.ToString("0"));
                        }
                    }

                    if (constants.Damage != null && constants.Damage.Length > 0 && constants.FireRate != null && constants.FireRate.Length > 0)
                    {
                        // Damage needs both damage and fire-rate tables; the shown value is GetDPS
                        // for the type and level, and its bonus is computed like health's, with
                        // DPS truncated to int for the boon part.
                        float damagePerSecond = BuildingInfoDisplayer.GetDPS((BuildingType)properties.BuildingCommon.Type, properties.BuildingCommon.Level);
                        setText(DamageText, StringLogic.Process(textsLocalization.Damage, new[] { "Damage", damagePerSecond.ToString("0") }));

                        float damageBonus = BuildingInfoDisplayer.GetBoonBonus(ClientCache.CurrentSelectedPlayer.CurrentBoonLevel, (int)damagePerSecond, LineIconType.Damage);
                        damageBonus += damagePerSecond * BuildingInfoDisplayer.GetDefenceBoostStationBoost(LineIconType.Damage);
                        if (damageBonus >= 1f)
                        {
                            setText(DamageBonusText, "+" + damageBonus.ToString("0"));
                        }
                    }
                }
            }
            else
            {
                ResetTexts();
            }
        }

        private void ResetTexts()
        {
            setText(NameText, string.Empty);
            setText(LevelText, string.Empty);
            setText(HealthText, string.Empty);
            setText(HealthBonusText, string.Empty);
            setText(DamageText, string.Empty);
            setText(DamageBonusText, string.Empty);
        }

        /// <summary>
        /// Skips null so any of the six Text fields may be left unassigned.
        /// </summary>
        private void setText(Text text, string content)
        {
            if (text != null)
            {
                text.text = content;
            }
        }

        /// <summary>
        /// This updates _lastTargetLevel as a side effect, so one level change reports true only
        /// once. A building whose BuildingCommon is still null reports no change.
        /// </summary>
        private bool HasTargetInfoChanged()
        {
            if (_buildingFollower.Target != null)
            {
                BuildingProperties properties = _buildingFollower.Target.GetComponent<BuildingProperties>();
                if (properties != null && properties.BuildingCommon != null && properties.BuildingCommon.Level != _lastTargetLevel)
                {
                    _lastTargetLevel = properties.BuildingCommon.Level;
                    return true;
                }
            }
            return false;
        }
    }
}
