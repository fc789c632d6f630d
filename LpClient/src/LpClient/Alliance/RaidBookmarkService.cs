/*
 * Keeps the galaxy map's defender raid bookmarks in step with the alliance's current defender
 * raids. UpdateDefenderRaidBookMarks first removes DefenderRaid bookmarks whose target is no
 * longer raided, then adds one for each raid that has none. HandleRaidOver removes a single
 * bookmark by target id.
 */
using System;
using System.Linq;
using Common.Enum;
using CommonData.EntityCommons;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.UI;
using UnityEngine;

namespace LpClient.Alliance {

    public interface  IRaidBookmarkService{
        void HandleRaidOver(Guid targetId);
        void UpdateDefenderRaidBookMarks(AllianceRaidCommon[] defenderRaids);
    }
    
    public class RaidBookmarkService : IRaidBookmarkService {
        private readonly IGalaxyBookmarkManager _galaxyBookmarkManager;

        public RaidBookmarkService(IGalaxyBookmarkManager galaxyBookmarkManager) {
            _galaxyBookmarkManager = galaxyBookmarkManager;
        }

        public void HandleRaidOver(Guid targetId) {
            _galaxyBookmarkManager.RemoveGalaxyBookmark(targetId);
        }

        public void UpdateDefenderRaidBookMarks(AllianceRaidCommon[] defenderRaids) {
            var bookmarks = _galaxyBookmarkManager.GetBooksMarksOfType(GalaxyBookmarkType.DefenderRaid);

            foreach (var mapNavigationArrow in bookmarks) {
                // For example, bookmarks for targets A and B with raids only on B: A's bookmark is
                // removed.
                if (!defenderRaids.Any(r => r.TargetId == mapNavigationArrow.TargetId)) {
                   _galaxyBookmarkManager.RemoveGalaxyBookmark(mapNavigationArrow.TargetId);
                }
            }

            foreach (var defenderRaid in defenderRaids) {
                // The lookup is by target id only, so a target that already has any bookmark gets
                // no DefenderRaid one.
                var bookmark = _galaxyBookmarkManager.GetGalaxyBookmark(defenderRaid.TargetId);
                if(bookmark == null)
                    _galaxyBookmarkManager.AddGalaxyBookmark(GalaxyBookmarkType.DefenderRaid,
                        defenderRaid.ClusterId, (byte)defenderRaid.AreaId, defenderRaid.TargetId, true, null, null);
            }
        }
    }
}
