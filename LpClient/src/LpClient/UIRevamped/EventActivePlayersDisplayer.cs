/*
 * Shows which players are active on the selected event. It subscribes to the controller's
 * channel-change event on enable and shows the current channel at once if there is one. On
 * disable, it unsubscribes and hides the count container.
 */
using System.Linq;
using CommonData;
using CommonData.TypeEnums;
using LpClient.Event;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped
{
	public class EventActivePlayersDisplayer : MonoBehaviour
	{
		public Transform AttackingContainer;

		public UILabel AttackingCount;
		public UILabel AttackingPlayerNames;

		public EventActiveController Controller;

		void OnEnable()
		{
			// Subscribes only when the selected galaxy object is an event.
			if (Controller != null && ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type == (byte) GalaxyObjectType.Event)
			{
				Controller.OnEventActiveChannelChange += OnEventInfoChannelUpdate;

				if (Controller.ActiveChannel != null)
				{
					OnEventInfoChannelUpdate(Controller.ActiveChannel.ActivePlayers);
				}
			}
		}

		void OnDisable()
		{
			if (Controller != null)
			{
				// Removing a handler that was never added leaves the event unchanged, so this is
				// harmless when OnEnable skipped subscribing.
				Controller.OnEventActiveChannelChange -= OnEventInfoChannelUpdate;
			}

			AttackingContainer.SetState(false);
		}

		private void OnEventInfoChannelUpdate(ActivePlayer[] activePlayers)
		{
			DisplayData(activePlayers.Length, activePlayers.Select(p => p.Name).ToArray());
		}

		private void DisplayData(int attackingCount, string[] attackerNames)
		{
			// The container is only ever shown here. With zero players it keeps its current state
			// until OnDisable hides it.
			if (attackingCount > 0)
			{
				string message = LocalizationManager.Instance.UITexts.EventPlayerActiveCount;
				message = StringLogic.Process(message, "Count", attackingCount.ToString());

				AttackingCount.text = message;
				AttackingContainer.SetState(true);
			}

			// Names follow the localized prefix, joined with ", ". For example, "A" and "B" give
			// the prefix followed by "A, B", and no names leave just the prefix.
			string jointAttackerNames = LocalizationManager.Instance.UITexts.EventActivePlayersLabel;

			for (int i = 0; i < attackerNames.Length; i++)
			{
				jointAttackerNames += attackerNames[i];

				if (i != attackerNames.Length - 1)
					jointAttackerNames += ", ";
			}

			AttackingPlayerNames.text = jointAttackerNames;
		}
	}
}
