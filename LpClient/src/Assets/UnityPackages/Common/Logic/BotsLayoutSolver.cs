/*
 * Picks bot layouts from the shared configuration, either one at random among those for a given
 * bot level or the one with a given layout id.
 */
using System.Linq;
using Common.MathUtils;
using Common.Constants;

namespace Assets.UnityPackages.Common.Logic
{
	public class BotsLayoutSolver
	{
		public BotsLayoutConstant GetRandomLayout(int level)
		{
			// Every configured layout whose BotLevel equals the level is a candidate, and each has
			// the same chance of being chosen.
			var layouts = Conf.Instance.BotsConstant.BotsLayouts.Where(b => b.BotLevel == level).ToArray();
			var random = new Random();
			int index = random.Next(0, layouts.Length);
			return layouts[index];
		}

		public static BotsLayoutConstant GetLayout(string id)
		{
			// The first layout whose Id matches wins; an unknown id throws ArgumentException
			// rather than returning null.
			var layout = Conf.Instance.BotsConstant.BotsLayouts.FirstOrDefault(b => b.Layout.Id.Equals(id));

			if (layout == null)
			{
				throw new System.ArgumentException("Could not find bots layout with id: " + id);
			}

			return layout;
		}
	}
}
