/*
 * Declares the payload classes for galaxy map and alliance events raised through the game event
 * system. Most pair request inputs with a CallBack whose first argument is a bool and whose
 * remaining arguments carry the result. MapLoadedEvent, MapFetchHomeAllianceEvent and
 * GalaxyObjectSelectionCancelled carry nothing. AllianceSellRelicEvent and
 * AllianceSetPlayerRoleEvent derive from NetworkHandlingGenericEvent and declare no CallBack of
 * their own. Only AllianceJoinEvent and AllianceSellRelicEvent take their values through a
 * constructor.
 */
using LpClient.GameEvents;
using CommonData;
using LpClient.GalaxyMap.Objects;
using System;
using JetBrains.Annotations;
using CommonData.TypeEnums;
using CommonData.EntityCommons;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.Alliance;
using System.Collections.Generic;

namespace LpClient.GalaxyMap.GameEvent
{
    public class MapStartEvent : GameEvents.GameEvent
    {
		public Action<bool> CallBack { set; get; }
    }

    public class MapEndEvent : GameEvents.GameEvent
    {
        public Action CallBack { set; get; }
    }

	public class MapUpdateEvent : GameEvents.GameEvent
	{
		public Action<bool> CallBack { set; get; }
	}

	public class MapLoadedEvent : GameEvents.GameEvent
	{
	}

	public class MapFetchClusterEvent : GameEvents.GameEvent
	{
		public Guid ClusterId { set; get; }

		public Action<bool,Guid[]> CallBack { set; get; }
	}

	public class MapFetchAreasEvent : GameEvents.GameEvent
	{
		public bool IsAsynchronous { get; set; }
		/// <summary>
		/// Maps each cluster Guid to the area ids to fetch within it.
		/// </summary>
		public Dictionary<Guid, byte[]> AreasToRequest { get; set; } 
		/// <summary>
		/// The result is nested by area id, then slot: for example data[69][255] is the object in
		/// slot 255 of area 69, the shape TutorialGetAreasHandler builds.
		/// </summary>
		public Action<bool, Guid, Dictionary<byte, Dictionary<byte, CommonData.EntityCommons.NewGalaxyObjectCommon>>> CallBack { set; get; }
	}

	public class MapFetchEventAreaEvent : GameEvents.GameEvent
	{
		public Action<bool, EventCommon> CallBack { get; set; }
		public Guid EventId { get; set; }
		public Guid ClusterId { get; set; }
		public byte AreaIndex { get; set; }
	}

	public class MapFetchEventParticipantsEvent : GameEvents.GameEvent
	{
		public Guid EventId { get; set; }

		public Action<bool, Guid, Guid> CallBack { get; set; }
		
		public bool IsSynchronous { get; set; }
	}

    public class AllianceStartMapBuildModeEvent : GameEvents.GameEvent
	{
		
		public Action<bool> CallBack { set; get; }
	}

	public class AllianceStopMapBuildModeEvent : GameEvents.GameEvent
	{
		
		public Action<bool> CallBack { set; get; }
	}

	public class AllianceMoveObjectEvent : GameEvents.GameEvent
	{
		public Guid TargetId { get; set; }
		
		public Action<bool> CallBack { set; get; }

		public short DestinationSlotIndex { set; get; }
	}

	public class AllianceCreateStationEvent : GameEvents.GameEvent
	{
		public AllianceStationType AllianceStationType { set; get; }

		public int SlotIndex { set; get; }

		public Action<bool, NewGalaxyObjectCommon, AllianceStationCommon> CallBack { set; get; }
	}

	public class AllianceCreateEvent : GameEvents.GameEvent
	{
		public Action<bool> CallBack { set; get; }
		public string AllianceName { get; set; }
		public byte AreaId { get; set; }
		public Guid ClusterId { get; set; }
		public int Gems { get; set; }
		public ResourceGroupCommon UsedResources { get; set; }
	}

	public class AllianceJoinEvent : GameEvents.GameEvent
	{
        /// <summary>
        /// Sets only the three required values; TargetClusterId and TargetAreaIndex stay null
        /// unless assigned afterwards.
        /// </summary>
        public AllianceJoinEvent(Guid targetAllianceId, bool joinThroughInvite, Action<bool> callBack)
	    {
	        this.TargetAllianceId = targetAllianceId;
	        this.JoinThroughInvite = joinThroughInvite;
	        this.CallBack = callBack;
	    }

        public Action<bool> CallBack { get; set; }
	    public Guid TargetAllianceId { get; set; }
	    public bool JoinThroughInvite { get; set; }
	    public Guid? TargetClusterId { get; set; }
	    public byte? TargetAreaIndex { get; set; }
	}

	public class AllianceLeaveEvent : GameEvents.GameEvent
	{
		public Action<bool> CallBack { get; set; }
	}

	public class AllianceGotKickedEvent : GameEvents.GameEvent
	{
		public Action<bool> CallBack { get; set; }
	}

	public class AllianceContributeToStationRepairEvent : GameEvents.GameEvent
	{
		public Action<bool> CallBack { get; set; }
	    public int Gems { get; set; }
	    public int CreditContributionAmount { get; set; }
	    public int CreditSpent { get; set; }
	    public Guid TargetId { get; set; }
		public int Level { get; set; }
		public AllianceStationType StationType { get; set; }
	}

	public class AllianceSellRelicEvent : GameEvents.InheritedGameEvents.NetworkHandlingGenericEvent
	{
		public AllianceSellRelicEvent(int level, RelicType relicType, Guid targetId)
		{
			Level = level;
			RelicType = relicType;
			TargetId = targetId;
		}

		/// <summary>
		/// Private setters mean these values can only be set from inside the class, here by the
		/// constructor.
		/// </summary>
		public int Level { get; private set; }
		public RelicType RelicType { get; private set; }
		public Guid TargetId { get; private set; }
	}

	public class GetWarpGateChargeEvent : GameEvents.GameEvent
	{
		public Action<bool, WarpGateChargeCommon> CallBack { get; set; }
		public Guid TargetStationId { get; set; }
	}

	public class GetAllianceStationEvent : GameEvents.GameEvent
	{
		public Guid AllianceId { get; set; }
		public Guid TargetId { get; set; }
		public Action<bool, AllianceStationCommon> CallBack { get; set; }
		public bool IsSynchronous { get; set; }
	}

	public class GetContributionEvent : GameEvents.GameEvent
	{
		public Guid TargetId { get; set; }
		public Action<bool, ContributionCommon> CallBack { get; set; }
	}

	public class GetPlayerStationRepairsEvent : GameEvents.GameEvent
	{
		public Action<bool, Guid[]> CallBack { set; get; }
	}

	public class MapFetchHomeAllianceEvent : GameEvents.GameEvent
	{
	}

    public class AllianceSetPlayerRoleEvent : GameEvents.InheritedGameEvents.NetworkHandlingGenericEvent
    {
        public Guid PlayerId { get; set; }
        public CommonData.TypeEnums.AllianceRoleType NewRole { get; set; }
        public bool IsPromotion { get; set; }
    }

    public class MapAllianceSlotTappedEvent : GameEvents.GameEvent
    {
        public OrbitSlot TargetSlot { get; set; }
    }

    public class GalaxyObjectSelectionCancelled : GameEvents.GameEvent
    {
        
    }
}
