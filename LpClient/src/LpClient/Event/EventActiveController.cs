/*
 * Keeps the client attached to an event instance's push channels while the game is in the Attack
 * or View state against an event target, and detaches in any other case. After each game state
 * switch, the handler looks up the instance through the event cache. It releases the old
 * subscriptions if the private channel changed, then stores both channels and subscribes to them.
 * Presence updates are passed on through OnEventActiveChannelChange, and join or attack-start
 * messages from other players become green notification toasts.
 */
using System;
using System.Collections.Generic;
using CommonData;
using TypeEnums = CommonData.TypeEnums;
using CommonData.EntityCommons;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState;
using LpClient.PusherChannelWrapper;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.Utility.Generic;
using Common.Enum;
using Common.Localization;
using LpClient.GUI.Toast;
using LpClient.Localization;
using UnityEngine;

namespace LpClient.Event
{
	public class EventActiveController : MonoBehaviour
	{
		#region Variables

		/// <summary>
		/// Starts with an empty lambda, so the event can be raised without a null check even when
		/// nobody listens.
		/// </summary>
		public event Action< ActivePlayer[] > OnEventActiveChannelChange = a => { };

		#endregion

		#region PublicInterface

		public EventInstancePrivatePushChannel InstancePrivatePushChannel { get; private set; }

		public EventInstancePresencePushChannel ActiveChannel { get; private set; }

		#endregion

		#region MonoBehaviour

		private void Awake()
		{
			// Pairs with the removal in OnDestroy, so the Events bus never calls back into a
			// destroyed component.
			Events.AddListener< GameStatePostSwitchEvent >( HandleEvent );
		}

		private void OnDestroy()
		{
			Events.RemoveListener< GameStatePostSwitchEvent >( HandleEvent );
		}

		#endregion

		#region Eventhandling

		private void HandleEvent( GameStatePostSwitchEvent e )
		{
			// Any state other than Attack or View drops the channels, as does an Attack or View
			// whose target is not an event.
			if ( e.ToState != GameState.GameState.Attack && e.ToState != GameState.GameState.View )
			{
				ReleaseChannels();
			}
			else if ( ClientCache.AttackCache.CurrentGalaxyObjectType == TypeEnums.GalaxyObjectType.Event )
			{
				Guid targetId = ClientCache.AttackCache.TargetId;
				EventDataCommon commonData = ClientCache.EventCache.GetEventDataCommonForEvent( targetId );
				// This is null when the player is not participating, because
				// GetEventDataCommonForEvent only returns data for participating entries.
				if ( commonData != null )
				{
					Guid instanceId = commonData.InstanceId;
					EventInstancePrivatePushChannel privateChannel = PushChannelContainer.Instance.GetEventInstancePrivateChannel( instanceId );
					// A reference comparison on the channel. Re-entering the same instance keeps
					// the existing subscriptions, while moving to another instance first detaches
					// from the previous one.
					if ( privateChannel != InstancePrivatePushChannel )
						ReleaseChannels();
					InstancePrivatePushChannel = privateChannel;
					ActiveChannel = PushChannelContainer.Instance.GetEventInstancePresenceChannel( instanceId );
					// Pushes the current player list right away, so listeners do not wait for the
					// next presence update.
					OnEventActiveChannelChange( ActiveChannel.ActivePlayers );
					// Removing before adding keeps one subscription per handler across repeated
					// switches into the same instance. The same pattern follows for both private
					// channel events.
					ActiveChannel.OnActivePlayersUpdated -= ActiveChannelOnOnActivePlayersUpdated;
					ActiveChannel.OnActivePlayersUpdated += ActiveChannelOnOnActivePlayersUpdated;
					InstancePrivatePushChannel.OnPlayerJoined -= HandleOnPlayerJoinedEvent;
					InstancePrivatePushChannel.OnPlayerJoined += HandleOnPlayerJoinedEvent;
					InstancePrivatePushChannel.OnPlayerStartedAttack -= HandleOnPlayerStartedAttack;
					InstancePrivatePushChannel.OnPlayerStartedAttack += HandleOnPlayerStartedAttack;
				}
				else
				{
					ReleaseChannels();
				}
			}
			else
			{
				ReleaseChannels();
			}
		}

		/// <summary>
		/// Disposes and clears the presence channel. The private channel is only unsubscribed, and
		/// its property keeps its reference.
		/// </summary>
		private void ReleaseChannels()
		{
			if ( ActiveChannel != null )
			{
				ActiveChannel.OnActivePlayersUpdated -= ActiveChannelOnOnActivePlayersUpdated;
				ActiveChannel.Dispose();
				ActiveChannel = null;
			}
			if ( InstancePrivatePushChannel != null )
			{
				InstancePrivatePushChannel.OnPlayerJoined -= HandleOnPlayerJoinedEvent;
				InstancePrivatePushChannel.OnPlayerStartedAttack -= HandleOnPlayerStartedAttack;
			}
		}

		private void HandleOnPlayerStartedAttack( ActivePlayer activeplayer )
		{
			//Ignore own
			if ( activeplayer.PlayerId == ClientCache.OwnPlayer.Id )
				return;
			ToastLocalizationData data = LocalizationManager.Instance.GetToastLocalizationData( ToastType.PlayerJoinAttack );
			// Fills the template's PlayerName placeholder with the joining player's name.
			string message = StringLogic.ProcessConstantString( data.Message, new Dictionary< string, string > { { "PlayerName", activeplayer.Name } } );
			Toaster.Instance.CreateNotificationToast( message, Color.green );
		}

		private void HandleOnPlayerJoinedEvent( ActivePlayer activeplayer )
		{
			//Ignore own
			if ( activeplayer.PlayerId == ClientCache.OwnPlayer.Id )
				return;
			ToastLocalizationData data = LocalizationManager.Instance.GetToastLocalizationData( ToastType.PlayerJoinEvent );
			string message = StringLogic.ProcessConstantString( data.Message, new Dictionary< string, string > { { "PlayerName", activeplayer.Name } } );
			Toaster.Instance.CreateNotificationToast( message, Color.green );
		}

		/// <summary>
		/// Relays presence updates to OnEventActiveChannelChange subscribers unchanged.
		/// </summary>
		private void ActiveChannelOnOnActivePlayersUpdated( ActivePlayer[] activePlayers )
		{
			OnEventActiveChannelChange( activePlayers );
		}

		#endregion
	}
}
