/*
 * Drives one button in the building menu. OnEnable takes the building type from Properties and
 * fills the labels with the limit for the current planet level, the owned count, the localized
 * name and description, the first upgrade cost and the first active sprite under the prefab's
 * "Graphic" child. Setting BuildingCount enables or disables the button by comparing the count
 * with the limit, and a click asks the placement handler to spawn a placement for the type.
 */
using System;
using Common.Constants;
using Common.Localization;
using CommonData.TypeEnums;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GUI;
using LpClient.Localization;
using LpClient.NewInputSystem.SceneHandlers;
using UnityEngine;

namespace LpClient.NewInputSystem.InputProcessingWrapper.UI
{
    public class BuildingSelectButton : MonoBehaviour
    {
        #region Properties
        public BuildingType Type { get; set; }

        /// <summary>
        /// The planet level is clamped to at least 0 and used as an index into the per-level
        /// limits. For example, level 3 reads QuantityLevelLimit[3].
        /// </summary>
        public int BuildingLimit
        {
            get
            {
                int planetLevel = Mathf.Max(0, (int)ClientCache.OwnBuildingCommonPlanet.Level);
                return Conf.Instance.GetBuildingConstant(Type).QuantityLevelLimit[planetLevel];
            }
        }

        public int BuildingCount
        {
            get
            {
                return _buildingCount;
            }
            set
            {
                _buildingCount = value;
                // The limit is recomputed on every set. With a limit of 2, a count of 2 or more
                // disables the button and a count of 1 enables it.
                if (_buildingCount >= BuildingLimit)
                {
                    toggleButton(false);
                }
                else
                {
                    toggleButton(true);
                }
            }
        }
        #endregion

        #region Publics

        public BuildingProperties Properties;

        public ResourceGroupLabels CostLabels;
        public UILabel ShortDescription;
        public UI2DSprite BuildingSprite;
        #endregion

        #region Privates

        private int _buildingCount;

        #endregion

        #region MonoBehaviours
        public UILabel buildingNameLabel;
        public UILabel buildingCountLabel;
        public UILabel buildingLimitLabel;

        private void OnEnable()
        {
            // Type must be set first, because BuildingLimit and the count lookup both read it.
            Type = Properties.Type;
            BuildingConstant bc = Conf.Instance.GetBuildingConstant(Type);
            BuildingLocalizationData bld = LocalizationManager.Instance.GetBuildingLocalizationData(Type);
            // If there is no BuildingManager instance, nothing is filled in and the labels keep
            // their previous text.
            if (BuildingManager.instance != null)
            {

                if (bc != null)
                {
                    buildingLimitLabel.text = BuildingLimit.ToString();
                    // Going through the property setter also enables or disables the button for
                    // the new count.
                    BuildingCount = BuildingManager.instance.GetOwnBuildingCount(Type);
                    buildingCountLabel.text = BuildingCount.ToString();

                    // Get buildingSprite
                    Transform graphicVisualization = Properties.transform.FindChild("Graphic");
                    // Passing false skips inactive renderers, and only the first renderer found
                    // supplies the button sprite.
                    SpriteRenderer[] spriteRenderers = graphicVisualization.GetComponentsInChildren<SpriteRenderer>(false);
                    if (spriteRenderers != null && spriteRenderers.Length > 0)
                    {
                        BuildingSprite.sprite2D = spriteRenderers[0].sprite;
                    }
                }
                if (bld != null)
                {
                    buildingNameLabel.text = bld.BuildingName;
                    ShortDescription.text = bld.BuildButtonDescription;
                }
                if (bc != null)
                {
                    // Entry 0 of UpgradeCost is shown as the cost of placing the building.
                    CostLabels.DisplayGroup(bc.UpgradeCost[0]);
                }
            }
        }


        #endregion

        #region Functions
        private void toggleButton(bool state)
        {
            // The UIButton is fetched again on every call instead of being cached.
            GetComponent<UIButton>().SetIsEnabled(state);
        }

        private void OnClick()
        {
            PlayerOwnManagementHandler.instance.SpawnBuildingPlacement(Type);
        }

        #endregion
    }
}
