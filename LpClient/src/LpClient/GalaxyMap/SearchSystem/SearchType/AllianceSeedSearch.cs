/*
 * Configures a map search from the player's own cluster and area over alliance-type areas, keeping
 * only those with no objects, the reverse of AllianceSearch's filter. As in AllianceSearch, the
 * first spotted result destroys this search and pans the camera there, and a one-time help message
 * follows the pan.
 */
using System;
using System.Collections.Generic;
using Common.Enum;
using Common.Logic;
using LpClient.GalaxyMap.Manager;
using LpClient.Tutorial.PopupSystem;
using LpClient.GameEvents;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.SearchSystem.SearchType
{
    /// <summary>
    /// Finds nearby alliance areas with no objects, where an alliance can still be founded.
    /// </summary>
    public class AllianceSeedSearch: MapSearch
    {
        protected override void Awake()
        {
            base.Awake();

            // Radius and result limit come from the alliance-seed constants, separate from the
            // ones AllianceSearch uses.
            Params = new SearchParams
            {
                MaxSearchRadius = MapSearchConstant.AllianceSeedSearchMaxRadius,
                MaxResults = MapSearchConstant.AllianceSeedSearchMaxResult,
                OnTargetSpotted = (targetId, targetPosition) =>
                {
                    // Destroying the search first means only the first spotted seed gets the
                    // camera pan.
                    SingletonMonoBehaviourSimple<MapSearchManager>.Instance.DestroySearch(SearchName);

                    SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed(
                            targetPosition,
                            Common.Constants.Conf.Instance.ZoomConstant.MapObjectSearchFocuserSpeed,
                            Common.Constants.Conf.Instance.ZoomConstant.MapObjectSearchFocuserTargetZoom,
                            callBack: () =>
                            {
                                Sini.Instance.ShowFirstTimeMessage(SiniHelp.TapAllianceSeed);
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

        protected override void ProcessAreas(Dictionary<Guid, Dictionary<byte, Dictionary<byte, CommonData.EntityCommons.NewGalaxyObjectCommon>>> searchDomain, Action onProcessingDone)
        {
            base.ProcessAreas(searchDomain, onProcessingDone);

            foreach (var cluster in searchDomain)
            {
                foreach (var area in cluster.Value)
                {

                    if (IsAllianceSeed(area.Value))
                    {
                        // An empty area has no object to supply a target id, so one is built from
                        // the cluster id and area number instead.
                        Guid pseudoTargetId = ClusterLogic.GeneratePseudoIdFromCoordinate(cluster.Key, area.Key);

                        AddResult(cluster.Key, area.Key, pseudoTargetId);
                    }
                }
            }

            // Signalled synchronously once every area has been checked.
            onProcessingDone();
        }

        bool IsAllianceSeed(Dictionary<byte, CommonData.EntityCommons.NewGalaxyObjectCommon> area)
        {
            // Same test as in AllianceSearch: null or no objects.
            return area == null || area.Count == 0;
        }
    }
}
