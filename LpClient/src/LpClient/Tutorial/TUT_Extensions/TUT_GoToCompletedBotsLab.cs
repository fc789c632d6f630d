/*
 * Tap step whose world target is the child of the own alliance object that sits in slot 253.
 */
using System.Collections.Generic;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_GoToCompletedBotsLab : TUT_TapNonNGUIElement
    {
        protected override GameObject FindNonUITarget()
        {
            Dictionary<byte, GalaxyObject> mapObjectBySlot = MapManager.Instance.ObjectRepositoryExtensionOwn.GetChildrenOfOwnAllianceObject();
            // The dictionary indexer requires a slot 253 entry; without one, KeyNotFoundException
            // is thrown.
            GalaxyObject botsLab = mapObjectBySlot[253];
            return botsLab.gameObject;
        }
    }
}
