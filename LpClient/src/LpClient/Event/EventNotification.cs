/*
 * Holds the name, type, cluster id and area index of an event notification as strings.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums.Events;
using Common.ClientRequests.Events;
using LpClient.Localization;
using LpClient.Network.PhotonEngine;
using System;
using Common.Logic;

namespace LpClient.Event
{
    public class EventNotification
    {
        /// <summary>
        /// All four values are set once here and are read-only afterwards.
        /// </summary>
        public EventNotification(string name, string type, string clusterId, string areaIndex)
        {
            Name = name;
            Type = type;
            ClusterId = clusterId;
            AreaIndex = areaIndex;
        }

        public string Name { get; private set; }
        public string Type { get; private set; }
        public string ClusterId { get; private set; }
        public string AreaIndex { get; private set; }
    }
}
