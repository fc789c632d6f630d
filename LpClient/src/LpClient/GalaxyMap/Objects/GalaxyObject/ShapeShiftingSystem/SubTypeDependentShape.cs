/*
 * Base for shapes whose graphics depend on both a subtype and a level, read from a two-level table
 * in GraphicsTable that this class only reads.
 */
using LpClient.GalaxyMap.Objects;
using System.Collections.Generic;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem
{
	public abstract class SubTypeDependentShape : GalaxyObjectShape
	{
		protected Dictionary<int, Dictionary<int, GalaxyObjectGraphics>> GraphicsTable;
		protected SubTypeDependentShape() { }

		protected GalaxyObjectGraphics GetGraphicsParams(Dictionary<int, GalaxyObjectGraphics> stationTypeGraphics, int level)
		{
			// Falls back to the nearest lower defined level: with levels 1, 3 and 5, a request for
			// 4 yields 3; if nothing at or below the request is defined, the final lookup throws.
			while (!stationTypeGraphics.ContainsKey(level) && level > 0)
				level--;
			return stationTypeGraphics[level];
		}

		public override GalaxyObjectGraphics GetGraphicsParams(int subType, int level)
		{
			// An unknown subType throws KeyNotFoundException here.
			var stationTypeGraphics = GraphicsTable[subType];
			return GetGraphicsParams(stationTypeGraphics, level);
		}
	}
}
