/*
 * A MonoBehaviour with no members. Attaching it adds no behaviour of its own.
 */
namespace LpClient.GameEvents.Subscribers
{
    using CommonData;
    using CommonData.EntityCommons;
    using CommonData.SharedDataInterfaces;
    using Common.Constants;
    using Common.Logic;
    using GameEvents.InheritedGameEvents;
    using GUI;
    using ProtoBuf;
    using UnityEngine;

    public class StationRelationSubscriber : MonoBehaviour { }
}
