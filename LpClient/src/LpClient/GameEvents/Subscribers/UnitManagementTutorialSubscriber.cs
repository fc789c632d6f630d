/*
 * Acknowledges the same eight unit events as UnitManagementSubscriber, but only by calling
 * CallBack(true): it sends no request to the server and logs no metrics. Listeners are added in
 * OnEnable and removed in OnDisable, one HandleEvent overload per event type.
 */
using CommonData.TypeEnums;
using LpClient.GameEvents.InheritedGameEvents.UnitEvents;
using UnityEngine;

namespace LpClient.GameEvents.Subscribers
{
    public class UnitManagementTutorialSubscriber : MonoBehaviour
    {
		public UnitManagementTutorialSubscriber()
        {

        }

		void OnEnable()
		{
			Events.AddListener<UnitCreateEvent>(HandleEvent);
			Events.AddListener<UnitCreateUseGemEvent>(HandleEvent);
			Events.AddListener<UnitClearEvent>(HandleEvent);
			Events.AddListener<UnitSpeedUpEvent>(HandleEvent);
			Events.AddListener<UnitUpgradeEvent>(HandleEvent);
			Events.AddListener<UnitUpgradeSpeedupEvent>(HandleEvent);
			Events.AddListener<UnitUpgradeUseGemEvent>(HandleEvent);
			Events.AddListener<UnitInstantUpgradeEvent>(HandleEvent);
		}

		void OnDisable()
		{
			Events.RemoveListener<UnitCreateEvent>(HandleEvent);
			Events.RemoveListener<UnitCreateUseGemEvent>(HandleEvent);
			Events.RemoveListener<UnitClearEvent>(HandleEvent);
			Events.RemoveListener<UnitSpeedUpEvent>(HandleEvent);
			Events.RemoveListener<UnitUpgradeEvent>(HandleEvent);
			Events.RemoveListener<UnitUpgradeSpeedupEvent>(HandleEvent);
			Events.RemoveListener<UnitUpgradeUseGemEvent>(HandleEvent);
			Events.RemoveListener<UnitInstantUpgradeEvent>(HandleEvent);
		}

		/// <summary>
		/// Each handler reports success at once, so the caller goes on as if the action had been
		/// accepted.
		/// </summary>
		void HandleEvent(UnitCreateEvent e)
		{
			e.CallBack(true);
		}

		void HandleEvent(UnitCreateUseGemEvent e)
		{
			e.CallBack(true);
		}

		void HandleEvent(UnitClearEvent e)
		{
			e.CallBack(true);
		}

		void HandleEvent(UnitSpeedUpEvent e)
		{
			e.CallBack(true);
		}

		void HandleEvent(UnitUpgradeEvent e)
		{
			e.CallBack(true);
		}

		void HandleEvent(UnitUpgradeSpeedupEvent e)
		{
			e.CallBack(true);
		}

		void HandleEvent(UnitUpgradeUseGemEvent e)
		{
			e.CallBack(true);
		}

		void HandleEvent(UnitInstantUpgradeEvent e)
		{
			e.CallBack(true);
		}
    }
}
