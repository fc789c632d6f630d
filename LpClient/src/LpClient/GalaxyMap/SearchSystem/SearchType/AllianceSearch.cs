/*
 * Runs an alliance search outward from the player's own cluster and area, keeping alliance areas
 * that hold an object in the alliance slot and still have free player slots. Awake fills in the
 * search parameters, including a callback that stops this search and flies the camera to the first
 * spotted result. ProcessAreas filters the areas the base search hands it, reports each match
 * through AddResult and then signals completion.
 */
using System;
using System.Collections.Generic;
using LpClient.GameEvents;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.SearchSystem.SearchType
{
    public class AllianceSearch: MapSearch
    {
        /// <summary>
        /// When true, full alliances are left out of the results; Awake sets it to true, and
        /// derived types can clear it after base.Awake to list every alliance.
        /// </summary>
        protected bool CheckAllianceSlotsStatus;

        protected override void Awake ()
        {
            base.Awake ();
            CheckAllianceSlotsStatus = true;

            Params = new SearchParams {
                MaxSearchRadius = MapSearchConstant.AllianceSearchMaxRadius,
                MaxResults = MapSearchConstant.AllianceSearchMaxResult,
                OnTargetSpotted = (targetId, targetPosition) => 
                {
                    // The search is destroyed before the camera moves, so once a target is spotted
                    // this search reports nothing further.
                    SingletonMonoBehaviourSimple<MapSearchManager>.Instance.DestroySearch (SearchName);

                    SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed (
                        targetPosition,
                        Common.Constants.Conf.Instance.ZoomConstant.MapObjectSearchFocuserSpeed,
                        Common.Constants.Conf.Instance.ZoomConstant.MapObjectSearchFocuserTargetZoom,
                        callBack: () =>
                        {
                            // Runs only after the camera reaches the target, so the first-time
                            // help and the tutorial checkpoint both follow the pan.
                            Tutorial.PopupSystem.Sini.Instance.ShowFirstTimeMessage(Common.Enum.SiniHelp.FoundAlliance, Audio.SoundName.CharacterVoice_Random);
                            ClientCache.CheckpointManager.MarkCheckpointAsReached(Common.Tutorial.TutorialCheckpoint.IntroducedToAllianceJoining);
                        });
                },
                IncludeSearchedAreas = false,
                IncludeOriginArea = false,
                TargetAreas = new[] { CommonData.TypeEnums.AreaType.Alliance },
                OriginClusterId = ClientCache.OwnPlayer.ClusterId,
                OriginAreaId = ClientCache.OwnPlayer.AreaId
            };
        }

        protected override Common.Enum.GalaxyBookmarkType BookmarkType
        {
            get
            {
                return Common.Enum.GalaxyBookmarkType.Alliance;
            }
        }

        protected override void ProcessAreas (Dictionary<Guid, Dictionary<byte, Dictionary<byte, CommonData.EntityCommons.NewGalaxyObjectCommon>>> searchDomain, Action onProcessingDone)
        {
            base.ProcessAreas (searchDomain, onProcessingDone);

            foreach (var cluster in searchDomain)
            {
                foreach (var area in cluster.Value)
                {
                    if (IsAllianceSeed(area.Value))//if null, then it's an alliance seed
                        continue;

                    CommonData.EntityCommons.NewGalaxyObjectCommon centralStar;
                    // An area that has objects but none in the alliance slot yields null here and
                    // is skipped.
                    area.Value.TryGetValue((byte)GalaxyObjectSlot.Alliance, out centralStar);
                    if (centralStar != null)
                    {
                        if (AllianceHasAvailableSlots(area.Value))
                        {
                            AddResult(cluster.Key, area.Key, centralStar.TargetId);
                        }
                    }
                }
            }

            // Called synchronously after the loop, since this filter needs no further data.
            onProcessingDone();
        }

        bool AllianceHasAvailableSlots(Dictionary<byte, CommonData.EntityCommons.NewGalaxyObjectCommon> area)
        {
            if (CheckAllianceSlotsStatus)
            {
                return !Common.Logic.AllianceOrbitCalculator.IsAlliancePlayerSlotsFull(area);
            }

            return true;
        }

        bool IsAllianceSeed(Dictionary<byte, CommonData.EntityCommons.NewGalaxyObjectCommon> area)
        {
            // Null and empty both count as seeds, so an area with no objects is never a candidate
            // here; AllianceSeedSearch keeps exactly these areas.
            return area == null || area.Count == 0;
        }
    }
}
