/*
 * Updates raid bookmarks from a defender raid list and handles a raid ending for a target id.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.Alliance
{
    public interface IRaidBookmarkService
    {
        void HandleRaidOver(Guid targetId);
        void UpdateDefenderRaidBookMarks(AllianceRaidCommon[] defenderRaids);
    }
}
