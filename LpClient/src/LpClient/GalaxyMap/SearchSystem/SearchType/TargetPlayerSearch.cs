/*
 * Finds enemy players for the campaign on the galaxy map and keeps them in sync with
 * PlayerSuggestionManager. Search first re-adds the manager's current targets, dropping any that
 * are now conquered or friendly. It runs the base area search only when fewer targets are found
 * than CampaignCache.TargetPlayersLeft. During that search, ProcessAreas accepts players whose
 * level difference sits at or before the current preference index. When the radius is used up,
 * PostProcessing widens the hunt: first by accepting more level differences, then by growing the
 * radius, with the fields and Params carrying this state between passes.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.UI;
using LpClient.GameEvents;
using LpClient.GameSystems.Campaign;
using UnityEngine;

namespace LpClient.GalaxyMap.SearchSystem.SearchType
{
    /// <summary>
    /// This is campaign target player search
    /// </summary>
    public class TargetPlayerSearch : MapSearch
    {  
        /// <summary>
        /// This is the largest value _currentPrefIndex may reach before PostProcessing grows the
        /// radius. It rises by NextMaxPrefIncrement each time, so every wider radius allows more
        /// level differences.
        /// </summary>
        private int _nextMaxPrefIndex;
        /// <summary>
        /// Highest position in LevelDiffPreferences accepted in the current pass; 0 means only the
        /// first listed difference.
        /// </summary>
        private int _currentPrefIndex;

        private Common.Constants.Campaign.TargetPlayerSearchConstant PlayerSearchParams => Common.Constants.Conf.Instance.CampaignConstant.PlayerSearchParams;
        private int[] LevelPreferences => PlayerSearchParams.LevelDiffPreferences;
        private int AreaRadiusIncrement => PlayerSearchParams.AreaRadiusIncrement;
        private int NextMaxPreferenceIncrement => PlayerSearchParams.NextMaxPrefIncrement;
        protected override Common.Enum.GalaxyBookmarkType BookmarkType => Common.Enum.GalaxyBookmarkType.Rogue;

        protected override void Awake()
        {
            base.Awake();

            _currentPrefIndex = 0;
            _nextMaxPrefIndex = PlayerSearchParams.StartingNextMaxPrefIndex;

            // MaxResults here is only a starting value, because Search re-reads TargetPlayersLeft
            // before each base search.
            Params = new SearchParams
            {
                MaxSearchRadius = PlayerSearchParams.StartingMaxAreaRadius,
                MaxResults = CampaignCache.TargetPlayersLeft,
                OnTargetMoved = delegate (Guid targetId)
                {
                    // A moved target is dropped from the stored suggestions, the undefeated list
                    // and the results, and Search then runs again to fill the slot. It stays
                    // marked as suggested, so ProcessAreas will not pick it again.
                    PlayerSuggestionManager.RemoveCurrentTargetPlayer(targetId);
                    PlayerSuggestionManager.RemoveUndefeatedPlayer(targetId);
                    RemoveResult(targetId);
                    Search();
                },
                OnTargetSpotted = delegate (Guid targetId, Vector2 targetPosition)
                {
                    MapNavigationArrow mapNavigationArrow = GalaxyBookmarkManager.Instance.GetGalaxyBookmark(targetId);
                    mapNavigationArrow.OnTargetSpottedHandler = null;

                    //Show dialog that states we are looking for the target and that it's spotted
                    var sitRelatedDialog = CampaignCache.CurrentCampaignSituationalDialogue(CampaignTargetSituationType.See);
                    var targetMovedDialog = Localization.LocalizationManager.Instance.GetDialogLocalizationData(sitRelatedDialog);
                    // The camera only moves when the See dialogue has localization data and has
                    // not been shown yet. CampaignSpotTargetOnMapEvent fires from the lerp's
                    // completion callback.
                    if (targetMovedDialog != null && (!GameSystems.Campaign.DialogSystem.Instance.IsDialogShownAlready(sitRelatedDialog)))
                    {
                        CameraWrapper.Instance.LerpToTargetWithSpeed(targetPosition, Common.Constants.Conf.Instance.ZoomConstant.MapObjectSearchFocuserSpeed, Common.Constants.Conf.Instance.ZoomConstant.MapObjectSearchFocuserTargetZoom, true, delegate
                        {
                            GameEvents.Events.Fire(new GameSystems.Campaign.CampaignSpotTargetOnMapEvent());
                        });
                    }
                },
                IncludeSearchedAreas = true,
                IncludeOriginArea = true,
                TargetAreas = new[] { AreaType.Normal, AreaType.Alliance },
                OriginClusterId = ClientCache.OwnPlayer.ClusterId,
                OriginAreaId = ClientCache.OwnPlayer.AreaId,
            };
        }

        /// <summary>
        /// Parented method for MapSearch
        /// </summary>
        public override void Search(Action<List<MapTarget>> onSearchCompleted = null)
        {
            //Check if we had suggestions and add them before we search newly
            if (PlayerSuggestionManager.HasCurrentTargetPlayers)
            {
                // Stored targets are checked again because they may have been conquered or become
                // friendly since they were suggested; those are forgotten and the rest are
                // re-added.
                var currentPlayers = PlayerSuggestionManager.CurrentTargetPlayers;
                foreach (var player in currentPlayers)
                {
                    if (IsPlayerConquered(player.PlayerId) || IsFriendly(player.ClusterId, player.AreaId, player.PlayerId))
                    {
                        PlayerSuggestionManager.RemoveCurrentTargetPlayer(player.PlayerId);
                        PlayerSuggestionManager.RemoveUndefeatedPlayer(player.PlayerId);
                    }
                    else
                    {
                        // base.AddResult skips this class's override, so the player is not marked
                        // or stored again; the indicator is refreshed separately.
                        base.AddResult(player.ClusterId, (byte)player.AreaId, player.PlayerId);
                        UpdateTargetIndicator(player.ClusterId, (byte)player.AreaId, player.PlayerId);
                    }
                }
            }

            //Check if we have enough targets, if not we will search.
            if (FoundTargetsCount < CampaignCache.TargetPlayersLeft)
            {
                // The cap is re-read here so it follows the current campaign count rather than the
                // value from Awake. No search starts when the stored targets already cover that
                // count.
                Params.MaxResults = CampaignCache.TargetPlayersLeft;
                base.Search(onSearchCompleted);
            }
        }

        /// <summary>
        /// Parented method from MapSearch
        /// </summary>
        protected override void ProcessAreas(Dictionary<Guid, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>> searchDomain, Action onProcessingDone)
        {
            base.ProcessAreas(searchDomain, onProcessingDone);

            foreach (KeyValuePair<Guid, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>> cluster in searchDomain)
            {
                foreach (KeyValuePair<byte, Dictionary<byte, NewGalaxyObjectCommon>> area in cluster.Value)
                {
                    // Null area entries are logged and skipped so one missing area doesn't stop
                    // the pass.
                    if (area.Value == null)
                    {
                        MapSearchLog.LogError("Area data is null. Skipping");
                        continue;
                    }
                    foreach (KeyValuePair<byte, NewGalaxyObjectCommon> target in area.Value)
                    {
                        if (!IsPlayer(target.Value))
                        {
                            continue;
                        }
                        if (IsPlayerConquered(target.Value.TargetId))
                        {
                            continue;
                        }
                        if (IsFriendly(cluster.Key, area.Key, target.Value.TargetId))
                        {
                            continue;
                        }
                        // For example, with LevelDiffPreferences {0, 1, -1} and own level 10, a
                        // level 11 target gives diff 1 and index 1. That target is accepted only
                        // once _currentPrefIndex reaches 1.
                        var levelDiff = target.Value.Level - ClientCache.OwnPlayer.Level;
                        var prefIndex = Array.IndexOf(LevelPreferences, levelDiff);
                        if (prefIndex < 0)
                        {
                            // A difference missing from the table becomes int.MaxValue, placing it
                            // after every listed difference.
                            prefIndex = int.MaxValue;
                        }

                        // Players suggested in an earlier search are skipped, so a target dropped
                        // through MapFindNewPlayerButton is not offered again.
                        if (prefIndex <= _currentPrefIndex && !PlayerHasAlreadyBeenSuggested(target.Value.TargetId))
                        {
                            AddResult(cluster.Key, area.Key, target.Value.TargetId);
                        }
                    }
                }
            }

            onProcessingDone();
        }

        /// <summary>
        /// Parented method from MapSearch
        /// </summary>
        protected override void PostProcessing()
        {
            base.PostProcessing();

            // Widening happens only when the whole current radius has been searched and targets
            // are still missing.
            if (CurrentSearchRadius >= Params.MaxSearchRadius &&
                FoundTargetsCount < Params.MaxResults)
            {
                // Each exhausted pass restarts from radius 1 with one more level difference
                // allowed. For example, with a cap of 1, an increment of 1 and a max radius of 3,
                // the index goes 0→1. The next step, 1→2, passes the cap, so the max radius
                // becomes 3+AreaRadiusIncrement, the index resets to 0 and the cap becomes 2.
                _currentPrefIndex++;
                CurrentSearchRadius = 1;
                if (_currentPrefIndex > _nextMaxPrefIndex)
                {
                    Params.MaxSearchRadius += AreaRadiusIncrement;
                    _currentPrefIndex = 0;
                    _nextMaxPrefIndex += NextMaxPreferenceIncrement;
                }
            }
        }

        /// <summary>
        /// Parented method from MapSearch
        /// </summary>
        public override bool AddResult(Guid clusterId, byte areaId, Guid targetId)
        {
            // The manager and indicator are updated only for results the base accepted; a false
            // return leaves them untouched.
            bool success = base.AddResult(clusterId, areaId, targetId);
            if (success)
            {
                PlayerSuggestionManager.MarkPlayerAsSuggested(targetId);
                PlayerSuggestionManager.AddCurrentTargetPlayer(clusterId, areaId, targetId);
                UpdateTargetIndicator(clusterId, areaId, targetId);
                return true;
            }
            return false;
        }

        private void UpdateTargetIndicator(Guid clusterId, byte areaId, Guid targetId)
        {
            // Scans the area's map objects for the target and refreshes the first match; nothing
            // happens if the repository returns null for the area.
            Dictionary<byte, LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObject> area = GalaxyMap.Manager.MapSystem.MapManager.Instance.ObjectRepository.GetArea(clusterId, areaId);
            if (area != null)
            {
                foreach (var galaxyObject in area)
                {
                    if (galaxyObject.Value.Data.TargetId == targetId)
                    {
                        galaxyObject.Value.UpdateTargetId();
                        break;
                    }
                }
            }
        }

        private bool PlayerHasAlreadyBeenSuggested(Guid targetId)
        {
            return PlayerSuggestionManager.IsPlayerSuggested(targetId);
        }

        private bool IsPlayer(NewGalaxyObjectCommon target)
        {
            return target.Type == (byte)GalaxyObjectType.Player;
        }

        private bool IsFriendly(Guid clusterId, int areaId, Guid targetId)
        {
            // Inside an alliance, every player in the own cluster and area counts as friendly.
            if (ClientCache.IsInAlliance && clusterId == ClientCache.OwnPlayer.ClusterId &&
                areaId == ClientCache.OwnPlayer.AreaId)
            {
                return true;
            }

            // The local player itself and anyone on the friend list are also treated as friendly.
            return ClientCache.OwnPlayer.Id == targetId || ChatSystem.FriendList.FriendList.Instance.HasFriendWithId(targetId);
        }

        private bool IsPlayerConquered(Guid targetId)
        {
            return ClientCache.OwnCapturedPlanets.IsPlayerCaptured(targetId);
        }
    }
}
