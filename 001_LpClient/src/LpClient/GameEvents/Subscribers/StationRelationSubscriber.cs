namespace LpClient.GameEvents.Subscribers
{
    using CommonData;
    using CommonData.DataInterchangeSerialized;
    using CommonData.EntityCommons;
    using CommonData.EntityCommons.AllianceCommons;
    using CommonData.EntityCommons.AssetCommons;
    using CommonData.EntityCommons.ChestCommons;
    using CommonData.SharedDataInterfaces;
    using CommonData.Utility;
    using Common.Constants;
    using Common.Constants.Ships;
    using Common.Interface;
    using Common.Logic;
    using Communication;
    using GameEvents.InheritedGameEvents;
    using GUI;
    using ProtoBuf;
    using UnityEngine;

    /// <summary>
    /// Has no members; attaching it adds only an empty component.
    /// </summary>
    public class StationRelationSubscriber : MonoBehaviour { }
}
