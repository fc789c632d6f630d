/*
 * Fills the loot popup for a captured planet with its level, name, loot per second and currency
 * icon, and makes the popup follow the planet on screen.
 */
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.UIRevamped.Currency;
using LpClient.Utility;
using System;
using CommonData.TypeEnums;
using UnityEngine;

namespace LpClient.GalaxyMap.UI
{
    /// <summary>
    /// MonoBehaviour script on map loot ui popup.
    /// </summary>
    public class MapLootInfoPopup : MonoBehaviour
    {
        public UILabel LevelLabel;       
        public UILabel NameLabel;
        public UILabel LootAmountLabel;
        public CurrencyIcon CurrencyIcon;

        private GalaxyObject _targetGalaxyObject;
        /// <summary>
        /// Every assignment refreshes the popup, and the value must not be null because its
        /// transform and data are read right away.
        /// </summary>
        public GalaxyObject TargetGalaxyObject { get { return _targetGalaxyObject; } set { _targetGalaxyObject = value; UpdatePopupAndObject(_targetGalaxyObject); } }

        private void UpdatePopupAndObject(GalaxyObject targetGalaxyObject)
        {
            GetComponent<UIBuildingFollowing>().SetTarget(targetGalaxyObject.transform);
            LevelLabel.text = targetGalaxyObject.Data.Level.ToString();
            NameLabel.text = targetGalaxyObject.Data.Name;

            //Retrieve calc loot from fixed update calc
            var capturedPlanet = ClientCache.OwnCapturedPlanets.GetCapturedData(targetGalaxyObject);

            //Loot per second
            int lootCountInDisplay = (int)(capturedPlanet.CaptureLoot / Common.Constants.Conf.Instance.LootSystemConstant.CaptureDuration);
            // Loot per second is CaptureLoot divided by CaptureDuration as a whole number; for
            // example, 300 loot over a duration of 60 shows "+5".
            LootAmountLabel.text = "+" + lootCountInDisplay;
            CurrencyIcon.SetIcon(((LootShipType)capturedPlanet.CaptureLootType).ToCurrencyType());
        }
    }
}
