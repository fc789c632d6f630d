/*
 * Holds an alliance record, its member records and the members' leaderboard entries.
 * GetAllianceData returns an IEnumerator, which suits a Unity coroutine, and it takes a callback.
 */
using CommonData.EntityCommons;
using System.Collections;

namespace LpClient.UIRevamped.AllianceInfo
{
	public interface IAllianceDataModel
	{
		AllianceCommon AllianceCommon { get; set; }
		AllianceMemberCommon[] AllianceMemberCommons { get; set; }
		LeaderboardEntryCommon[] AllianceMemberBoardEntryCommons { get; set; }

		IEnumerator GetAllianceData(System.Action callback);
	}
}
