/*
 * Holds a bots map target that other code stores through SetBotsTarget; the module adds no enable
 * or disable behaviour of its own.
 */
using LpClient.GalaxyMap.SearchSystem;

namespace LpClient.Tutorial.TutorialModules
{
	public class MapSoftBotsTutorialModule : TutorialModule
	{
		public MapTarget TargetBots { get; private set; }

		public void SetBotsTarget(MapTarget foundBots)
		{
			TargetBots = foundBots;
		}
	}
}
