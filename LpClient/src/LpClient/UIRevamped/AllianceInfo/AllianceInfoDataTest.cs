/*
 * Supplies a generated alliance with twenty members and matching leaderboard entries for test
 * mode. Each property setter stores its value. Once the data it pairs with is also present, the
 * setter pushes the pair to the controller: alliance plus members go to ShowAllianceAbout, and
 * members plus board entries go to ShowMembers. GetAllianceData is a coroutine that generates the
 * three sets in order, waits one frame, then invokes the callback. Because the alliance is
 * generated first, the about display fires when the members are set, and the members display fires
 * when the board entries are set.
 */
using System;
using System.Collections;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using UnityEngine;

namespace LpClient.UIRevamped.AllianceInfo
{
	public class AllianceInfoDataTest : IAllianceDataModel
	{
		/// <summary>
		/// Serves both as the array size and as the Random seed, so every run produces the same
		/// ids.
		/// </summary>
		private const int MemberCount = 20;
		private readonly AllianceInfoController _controller;

		private AllianceCommon _allianceCommon;
		private AllianceMemberCommon[] _allianceMemberCommons;
		private LeaderboardEntryCommon[] _allianceMemberBoardEntryCommons;

		public AllianceInfoDataTest(AllianceInfoController controller)
		{
			_controller = controller;
		}

		#region IAllianceDataModel Members

		public AllianceCommon AllianceCommon
		{
			get { return _allianceCommon; }
			set
			{
				_allianceCommon = value;

				// Neither display is shown until both halves of its pair are present, so the order
				// of assignment decides which setter triggers it.
				if (_allianceMemberCommons != null)
				{
					_controller.ShowAllianceAbout(_allianceCommon, _allianceMemberCommons);
				}
			}
		}

		public AllianceMemberCommon[] AllianceMemberCommons
		{
			get { return _allianceMemberCommons; }
			set
			{
				_allianceMemberCommons = value;

				if (_allianceCommon != null)
				{
					_controller.ShowAllianceAbout(_allianceCommon, _allianceMemberCommons);
				}

				// Assigning members can trigger both displays in one call if the other data is
				// already stored.
				if (_allianceMemberBoardEntryCommons != null)
				{
					_controller.ShowMembers(_allianceMemberCommons, _allianceMemberBoardEntryCommons);
				}
			}
		}

		public LeaderboardEntryCommon[] AllianceMemberBoardEntryCommons
		{
			get { return _allianceMemberBoardEntryCommons; }
			set
			{
				_allianceMemberBoardEntryCommons = value;

				if (_allianceMemberCommons != null)
				{
					_controller.ShowMembers(_allianceMemberCommons, _allianceMemberBoardEntryCommons);
				}
			}
		}

		public IEnumerator GetAllianceData(Action callback)
		{
			GenerateAllianceCommon();
			GenerateAllianceMemberCommons();
			GenerateAllianceMemberBoardEntryCommons();
			// Yields once, so the callback runs on a later frame, after the setters have already
			// pushed the data to the controller.
			yield return null;
			callback();
		}

		private void GenerateAllianceCommon()
		{
			AllianceCommon = new AllianceCommon
			                 {
			                 	 AllianceCredit = 10000,
			                 	 AlliancePoints = 20000,
			                 	 AreaId = 0,
			                 	 ClusterId = Guid.Empty,
			                 	 Id = Guid.Empty,
			                 	 Level = 10,
			                 	 Name = "BadAssAlliance"
			                 };
		}

		private void GenerateAllianceMemberCommons()
		{
			// Both generators seed Random with the same value and draw 16 bytes per entry in the
			// same order. The i-th board entry Id therefore equals the i-th member PlayerId, which
			// pairs each member with its entry.
			var random = new System.Random(MemberCount);

			var members = new AllianceMemberCommon[MemberCount];

			byte[] generatedGuid = new byte[16];
			random.NextBytes(generatedGuid);

			members[0] = new AllianceMemberCommon
			             {
			             	PlayerId = new Guid(generatedGuid),
			             	RoleType = (byte)AllianceRoleType.Leader
			             };

			for (int i = 1; i < MemberCount; i++)
			{
				generatedGuid = new byte[16];
				random.NextBytes(generatedGuid);

				// The role byte is i mod (value count minus one) plus one, so it ranges over 1 to
				// count-1. If the enum had 6 values, i = 1 would give 2, i = 4 would give 5, and i
				// = 5 would wrap to 1.
				members[i] = new AllianceMemberCommon
				             {
				             	PlayerId = new Guid(generatedGuid),
				             	RoleType = (byte)(i % (Enum.GetValues(typeof(AllianceRoleType)).Length - 1) + 1)
				             };
			}

			AllianceMemberCommons = members;
		}

		private void GenerateAllianceMemberBoardEntryCommons()
		{
			var random = new System.Random(MemberCount);

			var memberBoardEntries = new LeaderboardEntryCommon[MemberCount];

			byte[] generatedGuid = new byte[16];
			random.NextBytes(generatedGuid);

			memberBoardEntries[0] = new LeaderboardEntryCommon
			                        {
			                        	Id = new Guid(generatedGuid),
			                        	Level = 30,
			                        	Name = "BadAssLeader",
			                        	Score = 10000
			                        };

			for (int i = 1; i < MemberCount; i++)
			{
				generatedGuid = new byte[16];
				random.NextBytes(generatedGuid);

				// Level is i*2 mod 20, so i = 3 gives 6 and i = 12 gives 4. Score is 1000 + i,
				// always below the leader's 10000.
				memberBoardEntries[i] = new LeaderboardEntryCommon
				                        {
				                        	Id = new Guid(generatedGuid),
				                        	Level = i * 2 % MemberCount,
				                        	Name = "Member" + i,
				                        	Score = 1000 + i,
				                        };
			}

			AllianceMemberBoardEntryCommons = memberBoardEntries;
		}

		#endregion
	}
}
