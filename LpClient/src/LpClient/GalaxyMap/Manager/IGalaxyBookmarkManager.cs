/*
 * Manages map navigation bookmarks that point to targets given by cluster id, area index and
 * target id. Bookmarks can be listed by type, looked up, removed one by one or cleared, and their
 * container shown or hidden.
 */
using System;
using Common.Enum;
using LpClient.GalaxyMap.UI;

namespace LpClient.GalaxyMap.Manager
{
    public interface IGalaxyBookmarkManager
    {
        MapNavigationArrow[] GetBooksMarksOfType(GalaxyBookmarkType bookmarkType);

        /// <summary>
        /// Only type, location and target are required; both callbacks default to null, the
        /// navigation helper defaults to shown, and repeatable notification defaults to off.
        /// </summary>
        void AddGalaxyBookmark(
            GalaxyBookmarkType galaxyBookmarkType,
            Guid clusterId,
            byte areaIndex,
            Guid targetId,
            bool showNavigationHelper = true,
            Action<Guid, UnityEngine.Vector2> onTargetSpotted = null,
            Action<Guid> onTargetMoved = null,
            bool startRepeatableNotification = false);

        void ClearBookmarks();
        UnityEngine.Vector2 GetDirection(Guid endCluster, byte endArea, Guid targetId);
        MapNavigationArrow GetGalaxyBookmark(Guid targetId);
        void RemoveGalaxyBookmark(Guid targetId);
        void ToggleBookmarkContainer(bool isActive);
    }
}
