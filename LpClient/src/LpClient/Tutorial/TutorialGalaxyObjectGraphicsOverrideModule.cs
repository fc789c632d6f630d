/*
 * Base for modules that restyle galaxy objects: while enabled, Override runs each time the chosen
 * shape completes an update, and disabling removes that hook.
 */
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;

namespace LpClient.Tutorial
{
	public abstract class TutorialGalaxyObjectGraphicsOverrideModule : TutorialModule
	{
		protected abstract GalaxyObjectShape ObjectShape { get; }

		public override void EnableModule()
		{
			ObjectShape.OnUpdateCompleted += Override;
		}

		public override void DisableModule()
		{
			ObjectShape.OnUpdateCompleted -= Override;
		}

		protected abstract void Override(GalaxyObject view);
	}
}
