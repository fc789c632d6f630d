/*
 * A GameEvent subtype that adds no data; its type alone identifies it.
 */
using LpClient.GameEvents;
using UnityEngine;

namespace LpClient.AssetStreaming
{
    public class MergeSceneLoadedEvent : GameEvent
    {

    }
}
