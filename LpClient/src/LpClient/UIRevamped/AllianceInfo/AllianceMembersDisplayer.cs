/*
 * Shows the members of the alliance that owns a selected map object, ranked by level.
 * DisplayAllianceMembers is the entry point. It caches the member list, the leaderboard entries
 * and the selected object, then merges the two lists by player id into rows for the MemberEntries
 * table. OnEnable reuses that cache, so reopening the window redraws without new data. Until the
 * first call arrives, OnEnable shows the lazily spawned loading displayer instead.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.LoadScene;
using LpClient.Localization;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LpClient.UIRevamped.AllianceInfo
{
  public class AllianceMembersDisplayer : MonoBehaviour
  {
    public TableEntries MemberEntries;

    private AllianceMemberCommon[] _allianceMembers;
    private LeaderboardEntryCommon[] _leaderBoardEntries;
    private GalaxyObject _selectedObject;


    private LoadScene.SynchronousLoadingDisplayer _loadingDisplayer;
    /// <summary>
    /// Spawned on first use and reused afterwards, so OnEnable and DisplayAllianceMembers switch
    /// the same loading displayer on and off.
    /// </summary>
    private SynchronousLoadingDisplayer Loading
    {
      get
      {
        if (_loadingDisplayer == null)
        {
          _loadingDisplayer = UiSpawner.UiSpawner.Instance.Spawn<SynchronousLoadingDisplayer>(true);
        }
        return _loadingDisplayer;
      }
    }

    private void OnEnable()
    {
      // Until data has arrived at least once, enabling shows the loading state; afterwards the
      // cached data is redrawn straight away, unless the map has since let the selected object's
      // alliance area go (the window reopened after the map reloaded).
      if (_allianceMembers == null || _leaderBoardEntries == null || _selectedObject == null || _selectedObject.Data.GetMasterAllianceObject == null)
      {
        Loading.SetState(true);
      }
      else
      {
        DisplayAllianceMembers(_allianceMembers, _leaderBoardEntries, _selectedObject);
      }
    }

    public void DisplayAllianceMembers(AllianceMemberCommon[] allianceMemberCommons, LeaderboardEntryCommon[] leaderboardEntryCommons, GalaxyObject selectedObject)
    {
      Loading.SetState(false);
      _allianceMembers = allianceMemberCommons;
      _leaderBoardEntries = leaderboardEntryCommons;
      _selectedObject = selectedObject;

      // Old rows are cleared so that a repeated call replaces the table rather than appending to
      // it.
      MemberEntries.ClearEntries();

      // Dereferences the master alliance object, so it must be present; OnEnable checks for it
      // before redrawing from the cache.
      var selectedAllianceId = selectedObject.Data.GetMasterAllianceObject.Data.TargetId;

      var allianceMemberDataDictionary = new Dictionary<System.Guid, AllianceMemberListEntryData>();

      // Only leaderboard entries whose id matches a member become rows, and members with no
      // leaderboard entry are left out. Leaderboard ids must be unique, since Dictionary.Add
      // throws on a repeated key.
      foreach (var leaderboardEntryCommon in leaderboardEntryCommons)
      {
        var isInSelectedAlliance = false;

        foreach (var allianceMemberCommon in allianceMemberCommons)
        {
          if (allianceMemberCommon.PlayerId != leaderboardEntryCommon.Id) continue;
          isInSelectedAlliance = true;
          break;
        }

        if (!isInSelectedAlliance) continue;

        // IsInSameAlliance compares the selected alliance with the player's own alliance, so every
        // row gets the same value.
        var entry = new AllianceMemberListEntryData
        {
          PlayerId = leaderboardEntryCommon.Id,
          Name = leaderboardEntryCommon.Name,
          Level = leaderboardEntryCommon.Level,
          AchievementPoints = leaderboardEntryCommon.Score,
          IsInSameAlliance = selectedAllianceId == ClientCache.OwnPlayer.AllianceId
        };

        allianceMemberDataDictionary.Add(leaderboardEntryCommon.Id, entry);
      }

      // A second pass fills in role and credits from the member records, which the leaderboard
      // entries do not carry.
      foreach (var memberCommon in allianceMemberCommons)
      {
        if (!allianceMemberDataDictionary.ContainsKey(memberCommon.PlayerId)) continue;
        var entry = allianceMemberDataDictionary[memberCommon.PlayerId];
        entry.Role = (AllianceRoleType)memberCommon.RoleType;
        entry.AllianceCredits = memberCommon.AllianceCreditEarned;
      }

      var sortedList = allianceMemberDataDictionary.Values.ToList();

      // Highest level first, because the comparison runs second against first: levels 3, 7, 5
      // become 7, 5, 3. Rows with equal levels have no fixed order, since List.Sort is not stable.
      sortedList.Sort((firstMember, secondMember) =>
      {
        return secondMember.Level.CompareTo(firstMember.Level);
      });

      foreach (var allianceMemberListEntryData in sortedList)
      {
        MemberEntries.DisplayAdditional(allianceMemberListEntryData);
      }
    }
  }
}
