/*
 * Registry that maps each galaxy object type to the shape component found under this singleton's
 * hierarchy. Awake initializes each active child shape with the world-space UI canvas and indexes
 * it by its Type, after which GetShapeShifter serves lookups.
 */
using CommonData.TypeEnums;
using LpClient.Utility.Generic;
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem
{
	public class GalaxyObjectShapeShifter : SingletonMonoBehaviourSimple<GalaxyObjectShapeShifter>
	{
		public GameObject WorldSpaceUiCanvas;
		private Dictionary<GalaxyObjectType, GalaxyObjectShape> _shapes;

		#region MONO BEHAVIOUR

		protected override void Awake()
		{
			base.Awake();
			// The comparer tests enum values with == and hashes each one by its underlying
			// integer.
			_shapes = new Dictionary<GalaxyObjectType, GalaxyObjectShape>(new GalaxyObjectTypeComparer());

			GalaxyObjectShape[] shapes = GetComponentsInChildren<GalaxyObjectShape>();
			foreach (GalaxyObjectShape shape in shapes)
			{
				shape.Initialize(WorldSpaceUiCanvas);
				// Add throws if two child shapes report the same Type, so each type may appear
				// only once under this object.
				_shapes.Add(shape.Type, shape);
			}
		}

		#endregion MONO BEHAVIOUR

		public GalaxyObjectShape GetShapeShifter(GalaxyObjectType type)
		{
			GalaxyObjectShape shape;
			_shapes.TryGetValue(type, out shape);
			// Returns null when no shape was registered for the type.
			return shape;
		}

		internal struct GalaxyObjectTypeComparer : IEqualityComparer<GalaxyObjectType>
		{
			public bool Equals(GalaxyObjectType x, GalaxyObjectType y)
			{
				return x == y;
			}

			public int GetHashCode(GalaxyObjectType enumType)
			{
				return (int)enumType;
			}
		}
	}
}
