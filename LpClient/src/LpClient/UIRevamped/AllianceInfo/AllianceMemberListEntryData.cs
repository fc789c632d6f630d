/*
 * Plain data for one member row, shown by the member entry and edited by the management tab.
 */
using System;
using CommonData.TypeEnums;

namespace LpClient.UIRevamped.AllianceInfo
{
	public class AllianceMemberListEntryData
	{
		public Guid PlayerId;
		public string Name;
		public int Level;
		public int AchievementPoints;
		public int AllianceCredits;
		public AllianceRoleType Role;
		public bool IsInSameAlliance;
	}
}
