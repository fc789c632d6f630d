/*
 * One row of the event participant table, showing name, level and achievement points. Tapping the
 * row spawns a friend popup that is parented under the row and handed the row's data.
 */
using System;

using UnityEngine;

using LpClient.UIRevamped.UiSpawner;
using LpClient.GalaxyMap;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GUI.Generic;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Utility.Generic;
using LpClient.UIRevamped._Generic;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Metrics;

namespace LpClient.UIRevamped.EventInfo
{
    public class SharedEventParticipantEntry : MonoBehaviour, ICollectionEntry
    {
        public UILabel NameLabel;
        public UILabel LevelLabel;
        public UILabel AchievementPointsLabel;

        public GameObject PopupPrefab;

        private SharedEventParticipantEntryData _data;

        /// <summary>
        /// Only SharedEventParticipantEntryData is shown; other input leaves the row unchanged.
        /// </summary>
        public void DisplayData(object o)
        {
            if (o is SharedEventParticipantEntryData)
            {
                _data = (SharedEventParticipantEntryData)o;
                NameLabel.text = _data.PlayerName;
                // The "0" format prints the integer without decimals or group separators.
                LevelLabel.text = _data.Level.ToString("0");
                AchievementPointsLabel.text = _data.AchievementPoints.ToString("0");
            }
        }

        public void ShowParticipantPopup()
        {
            var popup = UiSpawner.UiSpawner.Instance.SpawnUiPrefab(PopupPrefab, true);
            popup.GetComponent<TouchClose>().DestroyInstead = true;
            // The popup is reparented to this row and placed 200 units below it in the row's local
            // space.
            popup.transform.parent = transform;
            popup.transform.localPosition = new Vector3(0, -200, 0);
            popup.GetComponent<PopupAddParticipantAsFriendDisplayer>().SetParticipantData(_data);
        }
    }

    /// <summary>
    /// Row data copied from SharedEventParticipantCommon. For the local player, level and points
    /// are replaced with current values before display.
    /// </summary>
    public class SharedEventParticipantEntryData
    {
        public Guid PlayerId { get; set; }
        public string PlayerName { get; set; }
        public int Level { get; set; }
        public int AchievementPoints { get; set; }
    }
}
