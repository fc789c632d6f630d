/*
 * Sends currency collection effects from a start point to the resource bar slot for that currency.
 * The position comes from ResourceBarPositionSolver.Instance. The plain controller class builds
 * its CurrencyEffectSpawner under a UiSpawner up front. The MonoBehaviour variant builds its
 * spawner on first use, under the solver's transform and with its own config.
 */
using CommonData.TypeEnums;
using LpClient.UIRevamped.UiSpawner;
using UnityEngine;
using LpClient.Utility;

namespace LpClient.Effects
{
    public class ResourceCollectionEffectController
    {
        private readonly CurrencyEffectSpawner _currencyEffectSpawner;

        public ResourceCollectionEffectController(UiSpawner uiSpawner)
        {
            // The config gets the CollectionEffect prefab registered on the UiSpawner before it is
            // handed to the CurrencyEffectSpawner.
            CurrencyEffectConfig config = new CurrencyEffectConfig();
            config.CollectionEffect = uiSpawner.GetPrefab<CollectionEffect>();

            _currencyEffectSpawner = new CurrencyEffectSpawner(uiSpawner, uiSpawner.transform, config);
        }

        public void StartEffect(Transform start, float amount, CurrencyType type, bool useWorldSpace = true, bool fixedStartPosition = false)
        {
            // The destination is looked up anew on each call, so it follows the solver's current
            // position for that currency.
            var solver = ResourceBarPositionSolver.Instance;
            _currencyEffectSpawner.StartEffect(start, solver.GetPosition(type), amount, type, useWorldSpace, fixedStartPosition);
        }
    }

    public class ResourceCollectionEffectSpawner : MonoBehaviour
    {

        private CurrencyEffectSpawner __currencyEffectSpawner;
        private CurrencyType _currencyType;

        /// <summary>
        /// This is the same object that the CurrencyEffectConfig property exposes. It is passed to
        /// the spawner when the spawner is first created.
        /// </summary>
        private CurrencyEffectConfig _effectConfig = new CurrencyEffectConfig();

        private ResourceBarPositionSolver _resourceBarPositionSolver
        {
            get
            {
                return ResourceBarPositionSolver.Instance;
            }
        }

        private CurrencyEffectSpawner _currencyEffectSpawner
        {
            get
            {
                // Lazy creation means ResourceBarPositionSolver.Instance is first read when the
                // first effect starts, not when the component loads.
                if (__currencyEffectSpawner == null)
                {
                    __currencyEffectSpawner = new CurrencyEffectSpawner(this, _resourceBarPositionSolver.transform, _effectConfig);
                }

                return __currencyEffectSpawner;
            }
        }

        public CurrencyEffectConfig CurrencyEffectConfig
        {
            get
            {
                return _effectConfig;
            }
        }

        public void StartEffect(float amount, BuildingType type)
        {
            // Building types are mapped to their currency by EnumUtils.BuildingToCurrencyType.
            StartEffect(amount, EnumUtils.BuildingToCurrencyType(type));
        }

        public void StartEffect(float amount, CurrencyType type)
        {
            _currencyType = type;
            _currencyEffectSpawner.StartEffect(transform, _resourceBarPositionSolver.GetPosition(type), amount, type, true, false);
        }
    }
}
