/*
 * Declares the data for one galaxy map object: the server records it carries, its identity,
 * byte-coded type fields and level, and where it sits inside a cluster. It also exposes read-only
 * alliance and event flags. Model and view point at each other: the view holds the model in Data,
 * and the model returns views for the alliance master and sun objects.
 */
using System;
using CommonData.EntityCommons;
using CommonData.TypeEnums.Events;

namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
	public interface IGalaxyObjectModel
	{
		NewGalaxyObjectCommon NewGalaxyObjectCommon { get; set; }
		AllianceStationCommon StationCommon { get; set; }
		RelicCommon RelicCommon { get; set; }
		AllianceMemberCommon AllianceMemberCommon { get; set; }
		Guid TargetId { get; set; }
		string Name { get; set; }
		byte Type { get; set; }
		byte SubType { get; set; }
		byte Custom { get; set; }
		byte Level { get; set; }

		Guid ClusterId { get; set; }
		byte AreaIndex { get; set; }
		byte SlotIndex { get; set; }
		byte AllianceSlotNumber { get; set; }

		bool IsAllianceSun { get; }
		bool IsOverflowRelic { get; }
		bool IsPartOfAnAlliance { get; }
		bool IsPartOfOwnAlliance { get; }
		bool IsOwnGalaxyObject { get; }
		bool IsManageableByAllianceBuilder { get; }
		IGalaxyObjectView GetMasterAllianceObject { get; }
		IGalaxyObjectView GetAllianceSunObject { get; }

		EventType GetEventType { get; }
		bool IsEventDoneAndShouldBeShown { get; set; }

		void Reset();
		/// <summary>
		/// Sets cluster, area, slot and alliance slot together in one call.
		/// </summary>
		void SetCoordinateData(Guid clusterId, byte areaIndex, byte slotIndex, byte allianceSlotNumber);
	}
}
