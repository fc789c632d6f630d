/*
 * Moves an object in a circle around OrbitCenter's local position. SetUpOrbitRadius runs in Start
 * and can be rerun for build mode. It takes the center's level, plus one in build mode, clamps it
 * to the Monument station's maximum, maps it through Orbits to an index into OrbitRadiuses, and
 * adds the relic distance. Update moves the object only after StartOrbiting has been called and
 * while a center is set.
 */
using Common;
using Common.Constants;
using Common.MathUtils;
using Common.Utilities;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.Utility.Generic;
using LpClient.Utility.Pooling;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager
{
	public class RelicOrbiter : FastObject
	{
		private Common.Constants.AllianceConstant _allianceConstant { get { return Conf.Instance.AllianceConstant; } }
		private Common.Constants.RelicConstant _relicConstant { get { return Conf.Instance.RelicConstant; } }
		public float OrbitingSpeed;
		public GalaxyObject OrbitCenter;
		private float _orbitRadius;
		private bool _isOrbiting;

		public void StartOrbiting()
		{
			_isOrbiting = true;
		}

		public void SetUpOrbitRadius(bool isInBuildMode = false)
		{
			var stationLevel = isInBuildMode ? OrbitCenter.Data.Level + 1 : OrbitCenter.Data.Level;
			stationLevel = Mathf.Clamp(stationLevel, 1, Conf.Instance.GetStationConstant(AllianceStationType.Monument).MaxUpgradeLevel);
			// For example, level 3 with Orbits[3] = 2 gives index 1, so the radius is
			// OrbitRadiuses[1] plus OverflowRelicDistanceToAlliance.
			var stationOrbitLevel = _allianceConstant.Orbits[stationLevel] - 1;
			_orbitRadius = _allianceConstant.OrbitRadiuses[stationOrbitLevel] + _relicConstant.OverflowRelicDistanceToAlliance;
		}

		private void Start()
		{
			SetUpOrbitRadius();			
		}

		private void Update()
		{
			if (!_isOrbiting)
			{
				return;
			}

			if (OrbitCenter != null)
			{
				// The angle comes from real time, so OrbitingSpeed 1 turns π radians per second, a
				// half circle. All relics with equal speed stay in phase.
				float offset = Time.realtimeSinceStartup * Mathf.PI * OrbitingSpeed;

				var point = new Vector2(_orbitRadius * Mathf.Cos(offset), _orbitRadius * Mathf.Sin(offset));
				// The result is in the center's local space. Converting Vector2 to Vector3 sets z
				// to 0.
				point += (Vector2)OrbitCenter.CachedTransform.localPosition;

				CachedTransform.localPosition = point;
			}
		}
    }

}
