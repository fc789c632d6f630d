/*
 * Chooses which of four shield spheres to show for a building, sizes it to the building's width
 * and applies a per-type offset. Start then switches that sphere on and raises OnEnabled.
 * SetTarget has to run before Start, since Start enables whichever sphere SetTarget chose.
 */
using System;
using CommonData.TypeEnums;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Combat.Shield
{
    public class ShieldAnimationController : MonoBehaviour
    {
        public ShieldSphere NormalShield;
        public ShieldSphere PlanetShield;
        public ShieldSphere BotsShield;
        public ShieldSphere OverseerShield;
       
        public BuildingOffset[] Offsets;
        /// <summary>
        /// The empty default delegate lets OnEnabled be raised when nobody has subscribed.
        /// </summary>
        public event ShieldAnimationEvent OnEnabled = delegate { };

        public float MaxDelay = 2f;
        public float MinDelay = 0.5f;

        private ShieldSphere _targetShield;
        
        void Start()
        {
            EnableAnimationObject();
        }

        /// <summary>
        /// All four spheres are switched off first, so only the chosen one can become visible
        /// later.
        /// </summary>
        public void SetTarget(Vector2 buildingSize, BuildingType type, int level)
        {
            NormalShield.SetState(false);
            PlanetShield.SetState(false);
            BotsShield.SetState(false);
            OverseerShield.SetState(false);

            // Building types other than the three checked below fall back to the normal shield.
            _targetShield = NormalShield;

            if (type == BuildingType.PlanetShield)
            {
                _targetShield = PlanetShield;
            }
            else if (type == BuildingType.FactionBigShield)
            {
                _targetShield = BotsShield;
            }
            else if (type == BuildingType.FactionSmallShield)
            {
                _targetShield = OverseerShield;
            }

            // The scale comes from the building's x size only.
            _targetShield.SetScale(buildingSize.x);

            BuildingOffset offset = null;

            // The first entry whose Type matches is used; if none matches, the sphere keeps
            // whatever offset it already had.
            foreach (BuildingOffset o in Offsets)
            {
                if (o.Type == type)
                {
                    offset = o;
                    break;
                }
            }

            if (offset != null)
            {
                _targetShield.SetOffset(offset.Offset);
            }
        }
        
        private void EnableAnimationObject()
        {
            _targetShield.SetState(true);
            OnEnabled();
        }

        /// <summary>
        /// Marked Serializable so the Offsets entries can be edited in the inspector.
        /// </summary>
        [Serializable]
        public class BuildingOffset
        {
            public BuildingType Type;
            public Vector3 Offset;
        }

        public delegate void ShieldAnimationEvent();
    }
}
