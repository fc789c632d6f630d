/*
 * Turns relic-station actions into fired game events, reading the station's id, alliance, subtype
 * and level from the interaction handler passed to the base constructor. Activation and
 * deactivation send their results to the base class's completion handler. Starting a raid handles
 * its own outcome instead: on success it records the returned raids, plays the start animation and
 * reloads the scene; on failure it undoes the local changes it made before firing.
 */
using Common.Constants;
using CommonData.TypeEnums;
using DG.Tweening;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.Utility;
using UnityEngine;
using UnityEngine.UI;


namespace LpClient.NewInputSystem.SceneHandlers
{
    /// <summary>
    /// Relic stations: activation and deactivation fire events with the station id, its subtype as
    /// a relic type, and its level.
    /// </summary>
    internal class RelicInteraction : AllianceStationInteraction
    {
        public RelicInteraction(AllianceStationInteractionHandler allianceStationInteractionHandler) : base(allianceStationInteractionHandler)
        {
        }

        public override void DeactivateStation()
        {
            // The subtype is narrowed to a byte before it is read as a RelicType.
            Events.Fire(new RelicDeactivateEvent(AllianceStationInteractionHandler.StationCommon.Id,
                (RelicType)(byte)AllianceStationInteractionHandler.StationCommon.SubType, AllianceStationInteractionHandler.StationCommon.Level)
            {
                callBack = HandleStationEventComplete
            });
        }
        
        public override void ActivateStation()
        {
            Events.Fire(new RelicActivateEvent(AllianceStationInteractionHandler.StationCommon.Id,
                (RelicType)(byte)AllianceStationInteractionHandler.StationCommon.SubType, AllianceStationInteractionHandler.StationCommon.Level)
            {
                callBack = HandleStationEventComplete
            });
        }

        public override void StartRaid()
        {
            // The single local cost is the amount deducted, sent with the event and refunded on
            // failure, so all three stay equal.
            var raidCost = Conf.Instance.AllianceRaidConstant.RaidCost;
            var e = new RelicStartRaidEvent(raidCost, AllianceStationInteractionHandler.StationCommon.Id,
                AllianceStationInteractionHandler.StationCommon.AllianceId,
                (RelicType)(byte)AllianceStationInteractionHandler.StationCommon.SubType, AllianceStationInteractionHandler.StationCommon.Level);
            // Overlay is shown immediately; a failed raid hides it again.
            AllianceStationInteractionHandler.OverlayDeactivate.SetState(true);

            // Alliance credit is deducted before the server answers and is returned on failure.
            ClientCache.AllianceCache.OwnAllianceData.AddAllianceCredit(-raidCost);
            
            // The lambda captures e, so the success branch reads callBackRaidCommon from the same
            // event instance that was fired.
            e.callBack = result =>
            {
                if (result)
                {
                    ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.AddRaids(e.callBackRaidCommon);
                    GameObjectUtils.SetState(AllianceStationInteractionHandler.StartRaidAnimation, true);
                    // Scene reload waits for the raid start animation length.
                    ReloadScene(AllianceStationInteractionHandler.AnimationLength);
                }
                else
                {
                    AllianceStationInteractionHandler.OverlayDeactivate.SetState(false);
                    ClientCache.AllianceCache.OwnAllianceData.AddAllianceCredit(raidCost);
                }
            };
            // The event is fired last, so the callback is attached before any result can arrive.
            Events.Fire(e);
        }
    }
}
