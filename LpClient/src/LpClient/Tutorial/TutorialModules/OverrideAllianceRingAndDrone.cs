/*
 * While enabled, tints the assigned material with a fixed colour and sets up the tutorial drone;
 * disabling puts back the colour saved on enable.
 */
using LpClient.Drone;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TutorialModules
{
	public class OverrideAllianceRingAndDrone : TutorialModule
	{
		public Material Material;

		private Color _originalColor;

		public override void EnableModule()
		{
			base.EnableModule();
			// Disable restores whatever colour the latest enable saved here.
			_originalColor = Material.color;
			Material.color = new Color(219.0f / 255.0f, 0, 27.0f / 255.0f, 1);
			Singleton<DroneController>.Instance.InitializeTutorialDrone();
		}

		public override void DisableModule()
		{
			base.DisableModule();
			Material.color = _originalColor;
		}
	}
}
