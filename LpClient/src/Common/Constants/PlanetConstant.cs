/*
 * Planet configuration that builds on the building constants. Adds asteroid ring, build area and
 * collector sizes, plus an array of resource capacities.
 */
using UnityEngine;

namespace Common.Constants
{
    public class PlanetConstant : BuildingConstant
    {
        public PlanetConstant() { }

        public float AsteroidRingRadius { get; set; }

        public float BuildAreaRadius { get; set; }

        public float CollectorBuffer { get; set; }

        public ResourceGroupConstant[] ResourceCapacity { get; set; }
    }
}
