/*
 * Base for modules that restrict which galaxy object the player may select during a tutorial step.
 * While enabled, each selection-change event goes to the subclass handler, which can show the home
 * or wrong-target popup that the subclass defines. Targets are matched either by a map target
 * (cluster, area and target id) or by a galaxy position (cluster, area and slot).
 */
using Common.Enum;
using CommonData;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using System;

namespace LpClient.Tutorial.TutorialModules
{
	public abstract class TutorialAllowOnlyCertainTarget : TutorialModule
	{
		protected virtual GalaxyPositionData TargetGalaxyPosition
		{
			get { return new GalaxyPositionData(); }
		}

		protected virtual MapTarget MapTarget
		{
			// The default target has empty ids and area 0.
			get { return new MapTarget(Guid.Empty, 0, Guid.Empty); }
		}

		protected abstract PopupType WrongTargetSelectedPopupType { get; }
		protected abstract PopupType HomeSelectedPopupType { get; }

		/// <summary>
		/// The listener is added on each enable and removed on disable with the same method group,
		/// so the removal finds it.
		/// </summary>
		public override void EnableModule()
		{
			base.EnableModule();

			Events.AddListener<CurrentSelectedGalaxyObjectChangedEvent>(HandleCurrentSelectedGalaxyObjectChangeEvent);
		}

		public override void DisableModule()
		{
			base.DisableModule();

			Events.RemoveListener<CurrentSelectedGalaxyObjectChangedEvent>(HandleCurrentSelectedGalaxyObjectChangeEvent);
		}

		protected abstract void HandleCurrentSelectedGalaxyObjectChangeEvent(CurrentSelectedGalaxyObjectChangedEvent e);

		protected void HandleWrongTargetViewOnClick()
		{
			SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(WrongTargetSelectedPopupType);
		}

		protected void HandleHomeSelected()
		{
			SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(HomeSelectedPopupType);
		}

		protected bool IsTargetObject(Guid clusterId, int areaId, Guid targetId)
		{
			// The null check covers overrides that return null; in that case nothing matches.
			return MapTarget != null &&
			       clusterId == MapTarget.ClusterId && areaId == MapTarget.AreaId && targetId == MapTarget.TargetId;
		}

		protected bool IsTargetObject(Guid clusterId, int areaId, int slotId)
		{
			// Area and slot are narrowed to bytes before comparing, so, for example, an int area
			// of 258 compares as 2. The property is read up to three times, so an override that
			// builds a new object on each read builds it that many times.
			return clusterId == TargetGalaxyPosition.ClusterId &&
			       (byte) areaId == TargetGalaxyPosition.AreaId &&
			       (byte) slotId == TargetGalaxyPosition.Slot;
		}
	}
}
