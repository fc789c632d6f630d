/*
 * Drops the selected player as a campaign target and asks the campaign player search for a
 * replacement, then closes the selection.
 */
using System;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GalaxyMap.SearchSystem.SearchType;
using LpClient.Localization;
using LpClient.Utility.Generic;
using LpClient.WorldSpaceUI;
using UnityEngine;

namespace LpClient.GalaxyMap.UI
{
    public class MapFindNewPlayerButton : GenericWorldSpaceButton
    {
        private void OnEnable()
        {
            transform.GetComponent<UnityEngine.UI.Button>().SetText(LocalizationManager.Instance.UITexts.MapFindNewTarget);
        }

        public override void OnClick()
        {
            base.OnClick();

            if (SelectedObject == null)
            {
                return;
            }

            Guid playerId = SelectedObject.Data.TargetId;

            // The player is removed from the stored suggestions first, because
            // TargetPlayerSearch.Search re-adds anything still listed there; it stays marked as
            // suggested, so it is not found again.
            PlayerSuggestionManager.RemoveCurrentTargetPlayer(playerId);
            PlayerSuggestionManager.RemoveUndefeatedPlayer(playerId);

            MapSearch targetPlayerSearch = SingletonMonoBehaviourSimple<MapSearchManager>.Instance.GetSearch("CampaignPlayerSearch");

            // With no search registered under this key, a new TargetPlayerSearch is started;
            // otherwise the existing one drops the player and searches again.
            if (targetPlayerSearch == null)
            {
                SingletonMonoBehaviourSimple<MapSearchManager>.Instance.StartSearch("CampaignPlayerSearch", typeof(TargetPlayerSearch));
            }
            else
            {
                targetPlayerSearch.RemoveResult(playerId);
                targetPlayerSearch.Search();
            }

            CancelSelecting();
        }
    }
}
