/*
 * Builds the projectile object a defensive building fires. It first initializes the given view
 * with a fresh ProjectileData holding the start position and parent layer, then picks the
 * projectile class by building type.
 */
using CommonData.TypeEnums;
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
	public class BuildingProjectileFactory
	{
		private readonly IRandomGenerator _randomGenerator;

		public BuildingProjectileFactory(IRandomGenerator randomGenerator)
		{
			_randomGenerator = randomGenerator;
		}

		/// <summary>
		/// Shorthand for a parent layer of 0.
		/// </summary>
		public Projectile Create(IProjectileView projectileView, BuildingType buildingType, FVector position, int currentFacing)
		{
			return Create(projectileView, buildingType, position, currentFacing, 0);
		}
		public Projectile Create(IProjectileView projectileView, BuildingType buildingType, FVector position, int currentFacing, int parentLayer)
	    {
		    var projectileData = new ProjectileData()
		    {
					Position = position,
					ParentLayer = parentLayer
			};
			// The view is initialized before the type is checked, so it is already set up even
			// when an unsupported type makes the method throw.
			projectileView.Initialize(projectileData, currentFacing);
			switch (buildingType)
		    {
					case BuildingType.TeslaLvl2:
					case BuildingType.Tesla:
					case BuildingType.Gun:
					case BuildingType.CannonLvl2:
					case BuildingType.BlackHole:
						return new BuildingProjectile(projectileView, projectileData, _randomGenerator);
			    case BuildingType.HowitzerLvl2:
				    return new LongDistanceAoeProjectile(projectileView, projectileData, _randomGenerator);
                    case BuildingType.Corroder:
					return new CorroderProjectile(projectileView, projectileData, _randomGenerator);
				// Types without a projectile here, such as MINE or Outpost, throw
				// ArgumentOutOfRangeException.
				default:
					throw new System.ArgumentOutOfRangeException("buildingType", buildingType, null);
		    }
	    }
    }
}
