/*
 * Answers role-based permission questions about the player's alliance membership, reading the role
 * from AllianceMemberCommon.RoleType. Every check first goes through GetOwnMember. That returns
 * false when the player is in no alliance, and otherwise supplies the player's own member record
 * when none is passed, so each check can also be called with no argument.
 */
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using System.Collections.Generic;
using System.Linq;

namespace LpClient.UIRevamped.AllianceInfo
{
  public class AlliancePermission
  {
    public static AlliancePermissionConstant Constant
    {
      get { return Conf.Instance.AlliancePermissionConstant; }
    }

    /// <summary>
    /// permission holds the allowed role values; the result is true only if the member's role is
    /// among them.
    /// </summary>
    public static bool IsAllowedTo(int[] permission, AllianceMemberCommon member = null)
    {
      if (!GetOwnMember(ref member)) return false;
      return permission.Contains((int)member.RoleType);
    }

    public static bool IsAllowedToBuild(AllianceMemberCommon member = null)
    {
      if (!GetOwnMember(ref member)) return false;
      // Founder, SupremeCommander, Diplomat and Marshal may build; Member may not.
      if ((AllianceRoleType)member.RoleType == AllianceRoleType.Founder || (AllianceRoleType)member.RoleType == AllianceRoleType.SupremeCommander || (AllianceRoleType)member.RoleType == AllianceRoleType.Diplomat || (AllianceRoleType)member.RoleType == AllianceRoleType.Marshal)
        return true;
      return false;
    }

    public static bool IsAllianceManager(AllianceMemberCommon member = null)
    {
      if (!GetOwnMember(ref member)) return false;
      // Marshal is left out here, unlike in IsAllowedToBuild.
      if ((AllianceRoleType)member.RoleType == AllianceRoleType.Founder || (AllianceRoleType)member.RoleType == AllianceRoleType.Diplomat || (AllianceRoleType)member.RoleType == AllianceRoleType.SupremeCommander)
        return true;
      return false;
    }

    public static bool IsHigherRankedThan(AllianceRoleType targetRole, AllianceMemberCommon member = null)
    {
      if (!GetOwnMember(ref member)) return false;
      var ownRole = (AllianceRoleType)member.RoleType;
      // The comparison is strict: Diplomat (3) against Marshal (2) gives true, and equal roles
      // give false. A role missing from RoleRankScore throws KeyNotFoundException.
      return RoleRankScore[ownRole] > RoleRankScore[targetRole];
    }

    private static readonly Dictionary<AllianceRoleType, int> RoleRankScore = new Dictionary<AllianceRoleType, int>()
    {
      {AllianceRoleType.Founder, 5},
      {AllianceRoleType.SupremeCommander, 4},
      {AllianceRoleType.Diplomat, 3},
      {AllianceRoleType.Marshal, 2},
      {AllianceRoleType.Member, 1}
    };

    private static bool GetOwnMember(ref AllianceMemberCommon member)
    {
      // This is checked first, so even an explicitly passed member is refused while the player
      // belongs to no alliance.
      if (!ClientCache.AllianceCache.OwnAllianceData.IsInAlliance) return false;
      if (member == null) member = ClientCache.AllianceCache.OwnAllianceData.OwnAllianceMember;
      if (member == null) return false;
      return true;
    }
  }
}
