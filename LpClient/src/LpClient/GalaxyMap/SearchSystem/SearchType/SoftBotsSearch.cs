/*
 * Sets up a map search that keeps at most one result. When the target is spotted, it moves the
 * camera there. When the target moves, it drops the result and searches again. ProcessAreas walks
 * every slot of every returned area and signals completion after the scan.
 */
using System;
using System.Collections.Generic;
using LpClient.GameEvents;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.SearchSystem.SearchType
{
    /// <summary>
    /// Finds the nearest bot target in overseer train areas and moves the camera to it.
    /// </summary>
    public class SoftBotsSearch: MapSearch
    {
        protected override Common.Enum.GalaxyBookmarkType BookmarkType
        {
            get
            {
                return Common.Enum.GalaxyBookmarkType.Overseer;
            }
        }

        protected override void Awake ()
        {
            base.Awake ();

            // Unlike the alliance and event searches, this one includes already searched areas and
            // the origin area, so targets in the player's own area can be found.
            Params = new SearchParams {
                MaxSearchRadius = 32,
                MaxResults = 1,
                OnTargetMoved = targetId =>
                {
                    // Removing the stale result first frees the only result slot, so the new
                    // search can add the target again at its new position.
                    RemoveResult (targetId);
                    Search();
                },
                OnTargetSpotted = (targetId, targetPosition) => 
                {
                    // The search is not destroyed here, unlike the alliance searches, so it keeps
                    // reacting to moves; the empty callback shows no hint.
                    SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed (
                        targetPosition,
                        Common.Constants.Conf.Instance.ZoomConstant.MapObjectSearchFocuserSpeed,
                        Common.Constants.Conf.Instance.ZoomConstant.MapObjectSearchFocuserTargetZoom,
                        callBack: () => {});
                },
                IncludeSearchedAreas = true,
                IncludeOriginArea = true,
                TargetAreas = new[] { CommonData.TypeEnums.AreaType.OverseerTrain },
                OriginClusterId = ClientCache.OwnPlayer.ClusterId,
                OriginAreaId = ClientCache.OwnPlayer.AreaId
            };
        }

        protected override void ProcessAreas (Dictionary<Guid, Dictionary<byte, Dictionary<byte, CommonData.EntityCommons.NewGalaxyObjectCommon>>> searchDomain, Action onProcessingDone)
        {
            base.ProcessAreas (searchDomain, onProcessingDone);

            foreach (var cluster in searchDomain)
            {
                foreach (var area in cluster.Value)
                {
                    foreach (var slot in area.Value)
                    {
                        // Slots whose Type and SubType are both 0 are taken as bot targets.
                        if (slot.Value.Type == 0 && slot.Value.SubType == 0)
                        {
                            AddResult(cluster.Key, area.Key, slot.Value.TargetId);
                        }
                    }
                }
            }

            onProcessingDone();
        }
    }
}
