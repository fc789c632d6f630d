/*
 * Reacts to campaign gameplay events while the component is enabled. Each event shows a first-time
 * situational dialogue for the current step, and win and loss events also update CampaignCache and
 * the map. Overseer battles deactivate the player's beacon and recycle the target's map area.
 * Player battles update the suggested and undefeated player lists and the "CampaignPlayerSearch"
 * map search. A step completes either directly on an overseer win or through the TargetPlayersLeft
 * decrement on the last player win.
 */
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GalaxyMap.SearchSystem.SearchType;
using LpClient.GameEvents;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GameSystems.Campaign
{
    public class CampaignEventHandler: MonoBehaviour
    {
        private void OnEnable()
        {
            // Each subscription has a matching removal in OnDisable, so a disabled handler
            // receives none of these events.
            Events.AddListener<CampaignActivateTrackingEvent>(HandleCampaignActivateTrackingEvent);
            Events.AddListener<CampaignLostEvent>(HandleCampaignLostEvent);
            Events.AddListener<CampaignSpotTargetOnMapEvent>(HandleCampaignSpotTargetOnMapEvent);
            Events.AddListener<CampaignScoutTargetEvent>(HandleCampaignScoutTargetEvent);
            Events.AddListener<CampaignWinEvent>(HandleCampaignWinEvent);
            Events.AddListener<CampaignFindNewSetOfTargetEvent>(HandleCampaignFindNewSetOfTargetEvent);
        }

        private void OnDisable()
        {
            Events.RemoveListener<CampaignActivateTrackingEvent>(HandleCampaignActivateTrackingEvent);
            Events.RemoveListener<CampaignLostEvent>(HandleCampaignLostEvent);
            Events.RemoveListener<CampaignSpotTargetOnMapEvent>(HandleCampaignSpotTargetOnMapEvent);
            Events.RemoveListener<CampaignScoutTargetEvent>(HandleCampaignScoutTargetEvent);
            Events.RemoveListener<CampaignWinEvent>(HandleCampaignWinEvent);
            Events.RemoveListener<CampaignFindNewSetOfTargetEvent>(HandleCampaignFindNewSetOfTargetEvent);
        }

        private void HandleCampaignActivateTrackingEvent(CampaignActivateTrackingEvent e)
        {
            DialogSystem.Instance.ShowFirstTimeDialog(CampaignCache.CurrentCampaignSituationalDialogue(CampaignTargetSituationType.Activate));
        }

        private void HandleCampaignLostEvent(CampaignLostEvent e)
        {
            // The attack is counted first, so it is included in the figure logged when a step
            // later advances.
            CampaignCache.AddAttack();
            DialogSystem.Instance.ShowFirstTimeDialog(CampaignCache.CurrentCampaignSituationalDialogue(CampaignTargetSituationType.FirstLost));
            var isOverseer = CampaignCache.IsOverseer(e.LastTarget);
            if (isOverseer)
            {
                DeactivateBeacon();
                RecycleTargetsArea(e.LastTargetCoordinate);
            }
            else
            {
                // A player who won is remembered as undefeated; a loss changes neither the step
                // nor the target count.
                PlayerSuggestionManager.AddUndefeatedPlayer(e.LastTarget.TargetId);
            }
        }

        private void HandleCampaignSpotTargetOnMapEvent(CampaignSpotTargetOnMapEvent e)
        {
            DialogSystem.Instance.ShowFirstTimeDialog(CampaignCache.CurrentCampaignSituationalDialogue(CampaignTargetSituationType.See));
        }

        private void HandleCampaignScoutTargetEvent(CampaignScoutTargetEvent e)
        {
            DialogSystem.Instance.ShowFirstTimeDialog(CampaignCache.CurrentCampaignSituationalDialogue(CampaignTargetSituationType.Scout));
        }

        private void HandleCampaignWinEvent(CampaignWinEvent e)
        {
            CampaignCache.AddAttack();
            // The dialogue key is built before any advance, so it names the step that was just
            // fought.
            DialogSystem.Instance.ShowFirstTimeDialog(CampaignCache.CurrentCampaignSituationalDialogue(CampaignTargetSituationType.Win));
            var isOverseer = CampaignCache.IsOverseer(e.LastTarget);
            if (isOverseer)
            {
                DeactivateBeacon();
                RecycleTargetsArea(e.LastTargetCoordinate);
                // The step advances before CampaignStepCompletedEvent fires, so listeners already
                // see the next step. The banner flag is cleared so the beacon banner can show
                // again.
                CampaignCache.AdvanceToNextCampaignStep();
                BeaconObject.IsBannerAlreadyShownForThisSession = false;
                Events.Fire(new CampaignStepCompletedEvent());
            }
            else
            {
                // For the last player target, the search is removed and completion is announced
                // here. The step itself only advances at the decrement below, so listeners of
                // CampaignStepCompletedEvent still see the finished step as current.
                if (CampaignCache.IsLastPlayerTarget(e.LastTarget))
                {
                    MapSearchManager.Instance.DestroySearch("CampaignPlayerSearch");
                    BeaconObject.IsBannerAlreadyShownForThisSession = false;
                    Events.Fire(new CampaignStepCompletedEvent());
                }
                else
                {
                    // Otherwise, only this target is removed from the existing search results, if
                    // the search still exists.
                    var search = MapSearchManager.Instance.GetSearch("CampaignPlayerSearch");
                    if (search != null)
                    {
                        search.RemoveResult(e.LastTarget.TargetId);
                    }
                }

                // Decrementing through the setter saves the new count and advances the step on
                // reaching 0. Example: with 1 left, this stores 0 and moves to the next step.
                CampaignCache.TargetPlayersLeft--;
                PlayerSuggestionManager.RemoveCurrentTargetPlayer(e.LastTarget.TargetId);
                PlayerSuggestionManager.RemoveUndefeatedPlayer(e.LastTarget.TargetId);

            }
        }

        private void HandleCampaignFindNewSetOfTargetEvent(CampaignFindNewSetOfTargetEvent e)
        {
            if (CampaignCache.CurrentCampaignStepConstant.TargetType == Common.Constants.Campaign.Enum.CampaignTargetType.Player)
            {
                // Iterates over an array snapshot, so the removals inside the loop don't alter the
                // collection being enumerated.
                var arr = PlayerSuggestionManager.CurrentTargetPlayers.ToArray();
                foreach (var player in arr)
                {
                    PlayerSuggestionManager.RemoveUndefeatedPlayer(player.PlayerId);
                    PlayerSuggestionManager.RemoveCurrentTargetPlayer(player.PlayerId);
                }
                // The search is destroyed and started again under the same name, with
                // TargetPlayerSearch as its type.
                MapSearchManager.Instance.DestroySearch("CampaignPlayerSearch");
                MapSearchManager.Instance.StartSearch("CampaignPlayerSearch", typeof(TargetPlayerSearch), null);
            }
        }

        private void RecycleTargetsArea(CommonData.GalaxyPositionData targetCoordinate)
        {
            // Recycles the area given by the cluster and area ids of the target's position.
            MapManager.Instance.AreaHandler.RecycleArea(targetCoordinate.ClusterId, targetCoordinate.AreaId, false);
        }

        private void DeactivateBeacon()
        {
            // The shape shifter registered for the Player type is cast to PlayerShape; the cast
            // throws if it is any other type.
            var beacon = (PlayerShape)GalaxyObjectShapeShifter.Instance.GetShapeShifter(CommonData.TypeEnums.GalaxyObjectType.Player);
            beacon.HandleBeaconDeactivation();
        }
    }
}
