/*
 * Client-side store of event state, keyed by event id, together with stored galaxy coordinates of
 * event areas. Participation data comes from the server through GetParticipatingEvents or
 * InitializeParticipatingEvents. Each participated event that is not done gets a map bookmark, an
 * alarm at its scheduled end and a progress subscription on its instance's private channel.
 * Reaching 100 percent progress leads to MarkEventWon, and the alarm leads to MarkEventDone. Both
 * refetch participated events, then remove the bookmark and alarm, raise OnEventDone and persist
 * the done status. Alliance invites also trigger a refetch.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using CommonData;
using TypeEnums = CommonData.TypeEnums;
using CommonData.EntityCommons;
using Common;
using Common.Constants.Event;
using Common.Enum;
using Common.Localization;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.PusherChannelWrapper;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.PusherChannelWrapper.PushMessageModels;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.Utility.Generic;
using LpClient.GUI.Toast;
using LpClient.GalaxyMap.Manager.MapSystem.Handler.AreaType;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using Combat;
using LpClient.GameSystems;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState;
using LpClient.Localization;
using UnityEngine;
using EventType = CommonData.TypeEnums.Events.EventType;

#endregion

namespace LpClient.Event
{
	public class EventCache
	{
		/// <summary>
		/// Filled by StoreEventCoordinate and read when drawing participants onto an event portal.
		/// </summary>
		private readonly Dictionary< Guid, GalaxyPositionData > _eventCoordinates = new Dictionary< Guid, GalaxyPositionData >();
		/// <summary>
		/// Filled lazily by GetEventDataCache, so even a lookup of an unknown id adds an entry
		/// here.
		/// </summary>
		private readonly Dictionary< Guid, EventDataCache > _events = new Dictionary< Guid, EventDataCache >();
		private readonly List< EventNotification > _eventNotifications = new List< EventNotification >();

		#region Event Variables

		/// <summary>
		/// The arguments are the event id and whether the instance was won.
		/// </summary>
		public event Action< Guid, bool > OnEventDone = ( a, b ) => { };

		#endregion

		public EventCache()
		{
			// Joining an alliance later re-runs the alliance channel subscription that
			// InitializeParticipatingEvents attempts at startup.
			Events.AddListener< AllianceJoinEvent >( Handle );
		}

		private void Handle( AllianceJoinEvent e )
		{
			TrySubscribeToAllianceChannelEvents();
		}

		public void AddEventNotification( EventNotification eventNotification )
		{
			_eventNotifications.Add( eventNotification );
		}

		/// <summary>
		/// On the server reply, the bookmarks and alarms of currently participating entries are
		/// cleared before the returned events are re-added. An event that no longer comes back
		/// therefore loses its bookmark and alarm. ParticipatedEventFetchedEvent fires before the
		/// caller's callback runs.
		/// </summary>
		public void GetParticipatingEvents( Action< EventDataCommon[] > callBack )
		{
			MessageHandler.Instance.SendOperation( new GetParticipatedEventsRequest( ClientCache.OwnPlayer.Id, ( op, eventDataCommons ) =>
																											   {
																												   ClearParticipatingEventCache();

																												   foreach ( EventDataCommon eventDataCommon in eventDataCommons )
																												   {
																													   AddParticipatingEventDataCommon( eventDataCommon );
																												   }

																												   Events.Fire( new ParticipatedEventFetchedEvent( eventDataCommons ) );

																												   callBack( eventDataCommons );
																											   } ) );
		}

		/// <summary>
		/// A get-or-create lookup that never returns null. A new entry starts empty until
		/// AddEventData is called on it.
		/// </summary>
		public EventDataCache GetEventDataCache( Guid eventId )
		{
			if ( _events.ContainsKey( eventId ) )
			{
				return _events[ eventId ];
			}

			var cache = new EventDataCache( eventId );
			_events.Add( eventId, cache );
			return cache;
		}

		#region Participated Event functions

		public void InitializeParticipatingEvents( EventDataCommon[] eventDataCommons )
		{
			// A null array skips the reset entirely, but the alliance subscription is still
			// attempted.
			if ( eventDataCommons != null )
			{
				ClearParticipatingEventCache();

				foreach ( EventDataCommon eventDataCommon in eventDataCommons )
				{
					AddParticipatingEventDataCommon( eventDataCommon );
				}
			}
			TrySubscribeToAllianceChannelEvents();
		}

		/// <summary>
		/// Only the alarms and bookmarks are removed. The entries stay in _events.
		/// </summary>
		private void ClearParticipatingEventCache()
		{
			foreach ( EventDataCache eventCache in _events.Values.Where( e => e.IsParticipating ) )
			{
				RemoveAlarm( eventCache.EventId );
				RemoveGalaxyBookmark( eventCache.EventId );
			}
		}

		public void AddParticipatingEventDataCommon( EventDataCommon eventDataCommon )
		{
			EventDataCache eventDataCache = GetEventDataCache( eventDataCommon.EventId );
			eventDataCache.AddEventData( eventDataCommon );

			// Bookmark, alarm and progress subscription are only set up for events that are
			// participated in and not done. Done events are instead recorded through
			// EventStatusPersistence below.
			if ( eventDataCache.IsParticipatingAndNotDone )
			{
				AddMapBookmark( eventDataCommon );
				AddAlarm( eventDataCommon );
				AddStatusSubscription( eventDataCommon );
			}
			if ( eventDataCommon.IsDone )
			{
				EventStatusPersistence.MarkEventDone( eventDataCommon.EventId );
			}
		}

		#endregion

		#region Event Coordinates

		public GalaxyPositionData GetStoredEventCoordinate( Guid eventId )
		{
			return _eventCoordinates.ContainsKey( eventId ) ? _eventCoordinates[ eventId ] : null;
		}

		/// <summary>
		/// Only participations in DisasterAlliance events are removed. Entries with no EventType
		/// are skipped.
		/// </summary>
		public void RemoveAllianceEvents()
		{
			foreach ( KeyValuePair< Guid, EventDataCache > pair in _events )
			{
				EventDataCache cache = pair.Value;
				if ( cache.IsParticipating )
				{
					if ( cache.EventType != null )
					{
						if ( cache.EventType.Value == TypeEnums.Events.EventType.DisasterAlliance )
						{
							cache.RemoveParticipation();
						}
					}
				}
			}
		}

		public void StoreEventCoordinate( Guid eventId, Guid clusterId, byte areaIndex )
		{
			// An existing coordinate is replaced, so the latest area index wins. The slot is
			// always stored as 0.
			if ( _eventCoordinates.ContainsKey( eventId ) )
			{
				_eventCoordinates.Remove( eventId );
			}
			_eventCoordinates.Add( eventId, new GalaxyPositionData { ClusterId = clusterId, AreaId = areaIndex, Slot = 0 } );
		}

		public void AddPlayerToParticipantList( Guid eventId, Guid instanceId, SharedEventParticipantCommon participantData )
		{
			EventDataCache cache = GetEventDataCache( eventId );
			cache.AddSharedParticipant( participantData );

			// The participant list arrives through a callback. Inside it, coords is dereferenced
			// without a null check, so StoreEventCoordinate must already have run for this event
			// id.
			cache.GetSharedParticipants( ( participants ) =>
										 {
											 GalaxyPositionData coords = GetStoredEventCoordinate( eventId );
											 Guid clusterId = coords.ClusterId;
											 byte areaIndex = ( byte ) coords.AreaId;
											 // The count is narrowed to byte, so a list of 300
											 // participants would be passed as 44.
											 byte participantCount = ( byte ) participants.Length;
											 GalaxyObject eventPortal = MapManager.Instance.ObjectRepositoryExtension.GetEventObject( clusterId, areaIndex );
											 Dictionary< byte, GalaxyObject > targetArea = MapManager.Instance.ObjectRepository.GetArea( clusterId, areaIndex );

											 // The portal is only initialised when both the event
											 // object and its area are loaded in the map
											 // repositories. Otherwise nothing is drawn.
											 if ( eventPortal != null && targetArea != null )
											 {
												 var gpo = new NewGalaxyObjectCommon
														   {
															   TargetId = participantData.PlayerId,
															   Name = participantData.PlayerName,
															   Level = (byte)participantData.Level,
															   SubType = (byte)TypeEnums.GalaxyObjectType.Player,
															   Type = (byte)TypeEnums.GalaxyObjectType.Player,
														   };

												 var eventHandler = ( EventAreaHandler ) MapManager.Instance.AreaHandler.GetAreaTypeHandler( TypeEnums.AreaType.Event );
												 eventHandler.InitEventPortal( clusterId, areaIndex, participantCount, eventPortal, targetArea, gpo );
											 }
										 } );
		}

		#endregion

		#region Event Engine

		private void AddAlarm( EventDataCommon eventDataCommon )
		{
			if ( eventDataCommon.IsInstanceWon || eventDataCommon.IsDone )
			{
				return;
			}

			// The alarm time is StartTime plus the subtype's configured length. For example, a
			// start of 12:00 with EventLengthSeconds of 3600 fires at 13:00 and then calls
			// MarkEventDone. The alarm is keyed by event id, so RemoveAlarm(eventId) cancels it.
			EventSubTypeConstant eventSubTypeConstant = Common.Constants.Conf.Instance.GetEventSubTypeConstant( eventDataCommon.EventSubType );
			TimeSpan eventLength = TimeSpan.FromSeconds( eventSubTypeConstant.EventLengthSeconds );
			DateTime alarmFireTime = eventDataCommon.StartTime.Add( eventLength );
			AlarmService.Instance.ScheduleAlarm( eventDataCommon.EventId, alarmFireTime, () => { MarkEventDone( eventDataCommon.EventId ); } );
		}

		private void AddMapBookmark( EventDataCommon eventDataCommon )
		{
			if ( !eventDataCommon.IsDone )
			{
				// Event is not done, add bookmark
				GalaxyBookmarkManager.Instance.AddGalaxyBookmark( GalaxyBookmarkType.Event, eventDataCommon.GalaxyPositionData.ClusterId, (byte)eventDataCommon.GalaxyPositionData.AreaId, eventDataCommon.EventId );
			}
		}

		private void AddStatusSubscription( EventDataCommon eventDataCommon )
		{
			if ( eventDataCommon.IsDone )
			{
				return;
			}
			EventInstancePrivatePushChannel privateChannel = PushChannelContainer.Instance.GetEventInstancePrivateChannel( eventDataCommon.InstanceId );
			// Removing before adding keeps one progress handler per channel, even when the same
			// event is re-added on every refetch.
			privateChannel.OnProgressUpdate -= HandleEventProgressUpdate;
			privateChannel.OnProgressUpdate += HandleEventProgressUpdate;
		}

		private void TrySubscribeToAllianceChannelEvents()
		{
			// Without an alliance, nothing is subscribed. The AllianceJoinEvent handler retries
			// later.
			if ( ClientCache.IsInAlliance )
			{
				AlliancePushChannel allianceChannel = PushChannelContainer.Instance.GetAlliancePushChannel( ClientCache.OwnPlayer.AllianceId );
				allianceChannel.OnEventInvited -= HandleEventInvited;
				allianceChannel.OnEventInvited += HandleEventInvited;
			}
		}

		void HandleEventInvited( EventInvitePushMessageAdapter pushmessage )
		{
			// A player has been invited to an alliance event..fetch Active Events
			GetParticipatingEvents( e => { } );
		}

		private void HandleEventProgressUpdate( Guid instanceId, EventProgressData eventProgressData )
		{
			EventLocalizationData data = LocalizationManager.Instance.GetEventLocalizationData( eventProgressData.EventSubType );
			ToastLocalizationData toastString = LocalizationManager.Instance.GetToastLocalizationData( ToastType.EventCompletionProgress );
			string message = StringLogic.ProcessConstantString( toastString.Message, new Dictionary< string, string > { { "EventName", data.Name }, { "Progress", eventProgressData.ProgressPercentage.ToString() } } );
			// The progress toast is suppressed while in the Attack state. The won check below
			// still runs.
			if ( GameStateManager.Instance.CurrentState() != GameState.GameState.Attack )
			{
				Toaster.Instance.CreateNotificationToast( message, Color.green );
			}

			if ( eventProgressData.ProgressPercentage >= 100 )
			{
				EventDataCache eventCache = null;
				// Finds the participating entry for this instance. If several match, the last one
				// seen wins.
				foreach ( KeyValuePair< Guid, EventDataCache > pair in _events )
				{
					if ( pair.Value.IsParticipating && pair.Value.InstanceId == instanceId )
					{
						eventCache = pair.Value;
					}
				}
				if ( eventCache != null )
				{
					MarkEventWon( eventCache.EventId );
				}
			}
		}

		private void ForceEventAreaUpdate( Guid eventId, EventDataCommon[] eventDataCommons )
		{
			// Only the first entry with a matching event id triggers an area refresh.
			foreach ( EventDataCommon eventDataCommon in eventDataCommons )
			{
				if ( eventDataCommon.EventId == eventId )
				{
					MapManager.Instance.AreaHandler.ForceAreaUpdate( eventDataCommon.GalaxyPositionData.ClusterId, eventDataCommon.GalaxyPositionData.AreaId );
					break;
				}
			}
		}

		#endregion

		#region Public interface

		public bool IsEventActiveAndPlayerParticipated( Guid eventId )
		{
			// Goes through GetEventDataCache, so asking about an unknown id adds an empty entry.
			EventDataCache eventDataCache = GetEventDataCache( eventId );
			if ( eventDataCache.IsParticipating )
			{
				return !eventDataCache.EventDataCommon.IsDone;
			}
			return false;
		}

		public bool IsPlayerParticipatingInEvent( Guid eventId )
		{
			EventDataCache eventDataCache = GetEventDataCache( eventId );
			return eventDataCache.IsParticipating;
		}

		public EventDataCommon GetEventDataCommonForEvent( Guid eventId )
		{
			EventDataCache cache = GetEventDataCache( eventId );
			return cache.IsParticipating ? cache.EventDataCommon : null;
		}

		/// <summary>
		/// Works in two phases. The cached data is marked done and won at once, then the server
		/// list is refetched and the flags are applied again. endTime is captured once, so both
		/// phases record the same end time.
		/// </summary>
		public void MarkEventWon( Guid eventId )
		{
			DateTime endTime = ServerTime.UtcNow;

			//First lets try to without instant force any server request. Event will be marked as Won on the local client
			EventDataCache cache = GetEventDataCache( eventId );
			EventCommon commonData = cache.GetPotentiallyStale();
			// With no cached data, or data already done, the method returns without contacting the
			// server.
			if ( commonData == null || commonData.IsDone )
			{
				// No eventdatacommon in the cache and giving up
				return;
			}
			//Imeediatly Mark as Done since client localy has won
			if ( commonData.EventType != (int)EventType.Random )
			{
				commonData.IsDone = true;
				commonData.EndTime = endTime;
				commonData.IsWon = true;
			}

			//Process further the information and see if we can mark it as Done
			GetParticipatingEvents( eventDataCommons =>
									{
										EventDataCommon eventDataCommon = GetEventDataCommonForEvent( eventId );
										if ( eventDataCommon != null )
										{
											if ( eventDataCommon.EventType != EventType.Random )
											{
												eventDataCommon.IsDone = true;
												eventDataCommon.EndTime = endTime;
											}
											eventDataCommon.IsInstanceWon = true;

											// Cleanup, the OnEventDone event and persistence only
											// happen once the event counts as done.
											if ( eventDataCommon.IsDone )
											{
												RemoveGalaxyBookmark( eventId );
												RemoveAlarm( eventId );
												OnEventDone( eventId, eventDataCommon.IsInstanceWon );
												EventStatusPersistence.MarkEventDone( eventId );
											}
										}
										ForceEventAreaUpdate( eventId, eventDataCommons );
									} );
		}

		public void MarkEventDone( Guid eventId )
		{
			EventDataCache cache = GetEventDataCache( eventId );
			// Fetches a fresh event state first, then refetches the participated list so the
			// cached entry reflects the server.
			cache.ForceGetEventCommon( eventCommon =>
									   {
										   //update the event data common
										   GetParticipatingEvents( eventDataCommons =>
																   {
																	   EventDataCommon eventDataCommon = GetEventDataCommonForEvent( eventId );
																	   if ( eventDataCommon != null )
																	   {
																		   // The bookmark, the alarm and OnEventDone are
																		   // handled whenever the entry is participating,
																		   // whatever IsDone is. Persistence below depends on
																		   // the fresh IsDone.
																		   eventDataCommon.IsDone = eventCommon.IsDone;
																		   RemoveGalaxyBookmark( eventId );
																		   RemoveAlarm( eventId );
																		   OnEventDone( eventId, eventDataCommon.IsInstanceWon );
																	   }

																	   if ( eventCommon.IsDone )
																	   {
																		   EventStatusPersistence.MarkEventDone( eventId );
																	   }
																   } );
									   } );
		}

		private void RemoveAlarm( Guid targetId )
		{
			// Alarms are keyed by event id, matching ScheduleAlarm in AddAlarm.
			AlarmService.Instance.RemoveAlarm( targetId );
		}

		private void RemoveGalaxyBookmark( Guid targetId )
		{
			GalaxyBookmarkManager.Instance.RemoveGalaxyBookmark( targetId );
		}

		#endregion
	}
}
