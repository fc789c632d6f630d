/*
 * On enable, clears the cached alliance id of the selected galaxy object to Guid.Empty; disabling
 * does not restore it.
 */
using LpClient.GameEvents;
using System;

namespace LpClient.Tutorial.TutorialModules
{
	public class OverrideFirstOverseerAllianceId : TutorialModule
	{
		public override void EnableModule()
		{
			base.EnableModule();
			ClientCache.CurrentSelectedGalaxyObjectAllianceId = Guid.Empty;
		}
	}
}
