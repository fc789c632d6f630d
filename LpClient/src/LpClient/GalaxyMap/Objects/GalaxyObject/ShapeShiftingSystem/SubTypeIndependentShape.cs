/*
 * Base for shapes whose graphics depend only on level: Awake builds a level-keyed table from the
 * inspector Graphics array, and lookups fall back to the closest lower level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem
{
	public abstract class SubTypeIndependentShape : GalaxyObjectShape
	{
		[Header("Graphics Settings")]
		public GalaxyObjectGraphics[] Graphics;
		protected Dictionary<int, GalaxyObjectGraphics> GraphicsTable;

		protected SubTypeIndependentShape() { }

		#region MONO BEHAVIOUR

		protected override void Awake()
		{
			base.Awake();
			GraphicsTable = FillUpGraphicsByLevelTable(Graphics);
		}

		#endregion MONO BEHAVIOUR

		public override GalaxyObjectGraphics GetGraphicsParams(int subType, int level)
		{
			// With levels 2 and 6 defined, a request for 4 returns level 2; a request below every
			// key throws at the lookup.
			while (!GraphicsTable.ContainsKey(level) && level > 0)
				level--;
			return GraphicsTable[level];
		}
	}
}
