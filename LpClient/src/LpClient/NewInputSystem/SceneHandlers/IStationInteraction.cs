/*
 * Declares station actions: activation toggles, healing and raiding, plus a raid-progress query
 * that answers through a callback with a bool and raid records.
 */
using CommonData.EntityCommons;
using System;

namespace LpClient.NewInputSystem.SceneHandlers
{
	public interface IStationInteraction
	{
		void ActivateStation();
		void DeactivateStation();
		void Heal();
		void StartHeal();
		void StartRaid();
		void ViewStationRaidProgress(Action<bool, AllianceRaidCommon[]> callBack);
	}
}
