/*
 * Switches the chat UI whenever the game state changes. Awake subscribes InitializeChat to the
 * post-switch event, and OnDestroy unsubscribes it. On entering the View state with an event
 * selected, the matching event chat channel is set up first. ShowChat then picks event chat or
 * normal chat from the selected object's type and subtype. Every other state shows normal chat.
 */
using System;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using Common.Logic;
using LpClient.ChatSystem;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState;
using UnityEngine;
using EventType = CommonData.TypeEnums.Events.EventType;

namespace LpClient.GameEvents.Subscribers
{
	public class ChatInitializationSubscriber : MonoBehaviour
	{
		private void Awake()
		{
			Events.AddListener<GameStatePostSwitchEvent>(InitializeChat);
		}

		private void OnDestroy()
		{
			Events.RemoveListener<GameStatePostSwitchEvent>(InitializeChat);
		}

		private void InitializeChat(GameStatePostSwitchEvent e)
		{
			// Type and SubType are stored as raw numbers on the common data and are cast to the
			// enums below.
			NewGalaxyObjectCommon commonData = ClientCache.CurrentSelectedNewGalaxyObjectCommon;

			GalaxyObjectType galaxyObjectType = (GalaxyObjectType)commonData.Type;

			if (e.CurrentState == LpClient.GameState.GameState.View)
			{
				if (galaxyObjectType == GalaxyObjectType.Event)
				{
					Guid guid = commonData.TargetId;

					EventDataCommon eventDataCommon = ClientCache.EventCache.GetEventDataCommonForEvent(guid);
					Guid instanceId = eventDataCommon.InstanceId;

					EventSubType eventSubType = (EventSubType)commonData.SubType;
					EventType eventType = EventLogic.ConvertToEventType(eventSubType);
					// Instanced events key their channel on the object's TargetId, while Guid
					// events use the InstanceId from the event cache. Other event types get no
					// channel. Both completion callbacks are empty.
					if (eventType == EventType.Instanced)
					{
						ChatChannelManager.Instance.InititializeEventChatChannel(guid, () => { });
					}
					else if (eventType == EventType.Guid)
					{
						ChatChannelManager.Instance.InititializeEventChatChannel(instanceId, () => { });
					}
				}

				ShowChat(galaxyObjectType, commonData.SubType);
			}
			else
			{
				ChatUiController.Instance.ShowNormalChat();
			}
		}

		/// <summary>
		/// Event objects get event chat only when their subtype maps to Guid or Instanced. The
		/// listed non-event types get normal chat. Any other type throws
		/// ArgumentOutOfRangeException, so a new GalaxyObjectType needs a case here.
		/// </summary>
		private void ShowChat(GalaxyObjectType galaxyObjectType, byte galaxyObjectSubType)
		{
			switch (galaxyObjectType)
			{
				case GalaxyObjectType.StarSystem:
				case GalaxyObjectType.Planet:
				case GalaxyObjectType.Bot:
				case GalaxyObjectType.Text:
				case GalaxyObjectType.Player:
				case GalaxyObjectType.AllianceStation:
				case GalaxyObjectType.Relic:
					ChatUiController.Instance.ShowNormalChat();
					break;
				case GalaxyObjectType.Event:
					EventSubType eventSubType = (EventSubType)galaxyObjectSubType;
					EventType eventType = EventLogic.ConvertToEventType(eventSubType);
					if (eventType == EventType.Guid || eventType == EventType.Instanced)
					{
						ChatUiController.Instance.ShowEventChat();
					}
					else
					{
						ChatUiController.Instance.ShowNormalChat();
					}
					break;
				default:
					throw new ArgumentOutOfRangeException("galaxyObjectType", galaxyObjectType, null);
			}
		}
	}
}
