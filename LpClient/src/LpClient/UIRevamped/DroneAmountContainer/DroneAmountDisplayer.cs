/*
 * Shows how many drones of one type the player has and an explanation bubble for that type. On
 * enable, it starts a once-per-second refresh of the count, which is cancelled on disable. It then
 * fills the icon and bubble from the first icon entry matching DroneType. The bubble gets the
 * maximum drone count for the player's drone building level and the build time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using LpClient.Drone;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped.DroneAmountContainer
{
    public class DroneAmountDisplayer : MonoBehaviour
    {
        public DroneType DroneType;

        public UI2DSprite DroneIcon;
        public UILabel AmountLabel;
        public UILabel BubbleExplaination;

        public List<DroneTypeIcon> DroneTypeIcons;

        void OnEnable()
        {
            // Runs immediately and then every second until OnDisable cancels it.
            InvokeRepeating("UpdateDroneCount", 0f, 1.0f);

            var droneTypeIconsForCurrentType = DroneTypeIcons.Where(droneTypeIcon => droneTypeIcon.Type == this.DroneType);
            // A Where result is never an array, so this always copies the matches into one.
            var droneTypeIcons = droneTypeIconsForCurrentType as DroneTypeIcon[] ?? droneTypeIconsForCurrentType.ToArray();
            // Only the first matching entry is used, because the loop ends with a break.
            foreach (var d in droneTypeIcons)
            {
                DroneIcon.sprite2D = d.Icon;
                string bubble = LocalizationManager.Instance.UITexts.BubbleTexts.GetBubble(d.Type);

                DroneConstant droneConst = Conf.Instance.GetDroneConstant(DroneType);
                int droneLevel = 0;
                
                if (ClientCache.OwnBuildingManager != null && ClientCache.OwnBuildingManager.OwnBuildings != null)
                {
                    var droneBuildings = ClientCache.OwnBuildingManager.GetDroneBuildings();
                    if (droneBuildings != null)
                    {
                        // The level stays 0 when the building manager, its buildings or the drone
                        // building list is missing. With several drone buildings, the one
                        // enumerated last sets the level.
                        foreach (BuildingCommon droneBuilding in droneBuildings)
                        {
                            droneLevel = droneBuilding.Level;//pickup Level of last one
                        }
                    }
                }
                // The maximum count is indexed by building level, so level 2 reads MaxCount[2].
                string maxcapacity = droneConst.MaxCount[droneLevel].ToString("0");
                string timeInterval = TimeFormatter.ConvertTimeSpan(TimeSpan.FromSeconds(droneConst.BuildTimeSeconds));
                // Replaces the "MaxCapcity" and "TimeInterval" placeholders, spelled as in the
                // bubble text.
                bubble = StringLogic.Process(bubble, "MaxCapcity", maxcapacity, "TimeInterval", timeInterval);
                BubbleExplaination.text = bubble;
                break;
            }
        }

        private void UpdateDroneCount()
        {
            // Any failure while reading the count is swallowed, so the label keeps its previous
            // text.
            try
            {
                AmountLabel.text = Singleton<DroneController>.Instance.GetCount(DroneType).ToString("0");
            }
            catch (Exception)
            {}
        }

        void OnDisable()
        {
            CancelInvoke();
        }
    }

    [Serializable]
    public class DroneTypeIcon
    {
        public DroneType Type;
        public Sprite Icon;
    }
}
