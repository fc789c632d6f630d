/*
 * Sizes the derelict ship hull from its building constant at start. It then retries each frame
 * until it finds a BuildingShake component, and registers the hull with it once as an exception.
 */
using System.Collections.Generic;
using Common.Constants;
using UnityEngine;
using LpClient.Combat.Buildings;

namespace LpClient.BuildingSystem.Building
{
    public class ShipDerelict : MonoBehaviour
    {
        public Transform DerelictShipHull;

        bool _initialized = false;

        void Start()
        {
            var data = Conf.Instance.GetBuildingConstant(CommonData.TypeEnums.BuildingType.ShipDerelic);

            // Z reuses SizeX, so the hull is scaled by SizeX, SizeY, SizeX.
            var scale = new Vector3(data.SizeX, data.SizeY, data.SizeX);

            DerelictShipHull.localScale = scale;
        }

        void Update()
        {
            InitShakeException();
        }

        void InitShakeException()
        {
            if (_initialized) return;
            var animator = GetComponent<BuildingShake>();
            if (animator != null) {
                animator.InitException(new List<Transform>(){ DerelictShipHull });
                _initialized = true;
            }
        }
    }
}
