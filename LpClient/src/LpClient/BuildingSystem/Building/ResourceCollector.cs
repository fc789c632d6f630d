/*
 * Lets the player collect a resource building's output. Once per second, a coroutine checks
 * whether the building is active and holds more than 4% of its level's capacity; if so, it shows a
 * world-space popup with the currency icon, and tapping the popup calls Collect. Collect reads the
 * collectable amount, starts the visual effects and fires BuildingResourceCollectEvent with two
 * callbacks. The first credits the cached player and updates CollectorCalculator on success. The
 * second stores the bonus result that CheckAndDisplayBonus waits for through the shared
 * _bonusCallReceived and _bonusCallResult fields.
 */
using System.Collections;
using Common;
using Common.Constants;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using TypeEnums = CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.BuildingEvents;
using LpClient.GameState;
using LpClient.Network;
using LpClient.Utility;
using UnityEngine;
using LpClient.BuildingSystem.UI;
using LpClient.Effects;

namespace LpClient.BuildingSystem.Building
{
    public class ResourceCollector : MonoBehaviour
    {
        /// <summary>
        /// Static, so every collector shares the root found by name, and the search repeats only
        /// until one is found.
        /// </summary>
        static GameObject _worldSpaceRoot;

        public GameObject BonusAmountCollectedPrefab;
        public GameObject CollectionPopupPrefab;
        public GameObject AmountCollectedPrefab;
        public GameObject CollectingParticlePrefab;
        
        public bool IsDebugging;
        /// <summary>
        /// 4% of the capacity at the current level, so Capacity 5000 gives 200. Falls back to 1
        /// when the properties or BuildingCommon are missing.
        /// </summary>
        public float ResourceCollectingThreshold
        {
            get
            {
                if (_buildingProperties != null && _buildingProperties.BuildingCommon != null) {
                    return _buildingProperties.BuildingConstantData.Capacity[(int)_buildingProperties.BuildingCommon.Level] * 4f / 100f;
                }

                return 1f;
            }
        }

        /// <summary>
        /// Instantiated on first read and parented to the shared world-space root, keeping its
        /// local transform values. It is set to follow this building, and its collect action calls
        /// CollectResource.
        /// </summary>
        public ResourceCollectionPopup Popup
        {
            get
            {
                if (_popup == null) {
                    if (_worldSpaceRoot == null) {
                        _worldSpaceRoot = GameObject.Find("PlayerOwnManageWorldSpaceUI");
                    }

                    _popup = Instantiate(CollectionPopupPrefab, transform.position, Quaternion.identity).GetComponent<ResourceCollectionPopup>();
                    if (_popup != null) {
                        _popup.transform.SetParent(_worldSpaceRoot.transform, false);
                        _popup.GetComponent<WorldSpaceUI.TransformFollowing>().Target = transform;
                        _popup.RegisterCollect(() => CollectResource(gameObject));
                    }
                }

                return _popup;
            }
        }

        public float CurrentResourceHold
        {
            get {
                return CollectorCalculator.GetCurrentHold(_buildingProperties.BuildingCommon, ServerTime.UtcNow);
            }
        }

        public float CollectableAmount
        {
            get {
                return CollectorCalculator.GetCollectableAmount(_buildingProperties.BuildingCommon, ClientCache.OwnPlayer, MaxResourcePlayerStorage, ServerTime.UtcNow);
            }
        }

        /// <summary>
        /// Collection needs a finished building above level 0, the Build state and a created
        /// player; otherwise CheckCollector hides the popup.
        /// </summary>
        public bool IsEnabled
        {
            get {
                return _constructor != null && !_constructor.IsConstructing && GameStateManager.Instance != null && GameStateManager.Instance.CurrentState() == GameState.GameState.Build && ClientCache.IsPlayerCreated && _buildingProperties != null && _buildingProperties.BuildingCommon != null && _buildingProperties.BuildingCommon.Level > 0;
            }
        }

        /// <summary>
        /// Not parented, unlike the popup; it follows this transform only when the prefab has a
        /// TransformFollowing component.
        /// </summary>
        public AmountCollected AmountCollected
        {
            get
            {
                if (_amountCollected == null) {
                    _amountCollected = Instantiate(AmountCollectedPrefab, transform.position, AmountCollectedPrefab.transform.rotation).GetComponent<AmountCollected>();
                    var following = _amountCollected.GetComponent<WorldSpaceUI.TransformFollowing>();
                    if (following != null) {
                        following.Target = transform;
                    }
                }

                return _amountCollected;
            }
        }

        public AmountCollected BonusAmountCollected
        {
            get
            {
                if (_bonusAmountCollected == null) {
                    _bonusAmountCollected = Instantiate(BonusAmountCollectedPrefab, transform.position, BonusAmountCollectedPrefab.transform.rotation).GetComponent<AmountCollected>();
                    var following = _bonusAmountCollected.GetComponent<WorldSpaceUI.TransformFollowing>();
                    if (following != null) {
                        following.Target = transform;
                    }
                }

                return _bonusAmountCollected;
            }
        }

        /// <summary>
        /// Picks the own player's storage cap for the currency this collector type yields. Any
        /// other building type, or a missing manager or properties, gives 0.
        /// </summary>
        public float MaxResourcePlayerStorage
        {
            get {
                var maxStorage = ClientCache.OwnBuildingManager.OwnPlayerMaxStorage;

                if (BuildingManager.instance != null && _buildingProperties != null) {
                    switch (_buildingProperties.Type) {
                        case TypeEnums.BuildingType.CreditCollector:
                            return maxStorage.Credit;
                        case TypeEnums.BuildingType.PlasticCollector:
                            return maxStorage.Plastic;
                        case TypeEnums.BuildingType.AlloyCollector:
                            return maxStorage.Alloy;
                        case TypeEnums.BuildingType.ExoCollector:
                            return maxStorage.Exo;
                    }
                }

                return 0;
            }
        }

        public void CollectResource(GameObject go)
        {
            Collect();
        }

        public void Collect()
        {
            // Read once, so the effect, the event and the success callback all use the same
            // amount, even though CollectableAmount is recomputed from server time on every read.
            float amountCollected = CollectableAmount;

            StartCoroutine(DisplayCollectingEffect(amountCollected));

            StartCoroutine(CheckAndDisplayBonus());

            // The first callback gets a success flag and updates local state only when it is true.
            // The second stores the bonus result and then raises the flag that
            // CheckAndDisplayBonus polls.
            GameEvents.Events.Fire(new BuildingResourceCollectEvent(amountCollected, _buildingProperties.BuildingCommon, delegate(bool success, BuildingCommon common) {
                if (success) {
                    switch (_buildingProperties.Type) {
                        case TypeEnums.BuildingType.CreditCollector:
                            // The cached total gains the truncated amount, so 12.7 adds 12, while
                            // CollectorCalculator.Collect below is given the full 12.7.
                            ClientCache.OwnPlayer.Credit += (int)amountCollected;
                            break;
                        case TypeEnums.BuildingType.PlasticCollector:
                            ClientCache.OwnPlayer.Plastic += (int)amountCollected;
                            break;
                        case TypeEnums.BuildingType.AlloyCollector:
                            ClientCache.OwnPlayer.Alloy += (int)amountCollected;
                            break;
                        case TypeEnums.BuildingType.ExoCollector:
                            ClientCache.OwnPlayer.Exo += (int)amountCollected;
                            break;
                    }

                    CollectorCalculator.Collect(_buildingProperties.BuildingCommon, amountCollected, ServerTime.UtcNow);
                }
            }, result => {
                // The result is stored before the flag is set, so the polling coroutine never sees
                // the flag without the result.
                _bonusCallResult = result;

                _bonusCallReceived = true;
            }));
        }

        /// <summary>
        /// Minimum number of seconds before the bonus is shown, which places it after the main
        /// collect effect.
        /// </summary>
        private static float _bonusEffectMinDelay = 1.0f;

        bool _bonusCallReceived = false;
        GatherResourcesResultCommon _bonusCallResult = null;

        BuildingProperties _buildingProperties;

        BuildingConstruction _constructor;

        ResourceCollectionPopup _popup;
        ResourceCollectionEffectSpawner _resourceCollectionEffectSpawner;

        AmountCollected _amountCollected;
        AmountCollected _bonusAmountCollected;

        void Awake()
        {
            _buildingProperties = GetComponent<BuildingProperties>();
            _constructor = GetComponent<BuildingConstruction>();

            // The effect spawner is added at runtime, so each Awake adds one to this object.
            _resourceCollectionEffectSpawner = gameObject.AddComponent<ResourceCollectionEffectSpawner>();
        }

        void OnEnable()
        {
            // Starts the once-per-second check loop each time the component is enabled.
            StartCoroutine(UpdateCollector());
        }

        void OnDisable()
        {
            // Destroys the popup only if it exists; the next read of Popup creates a new one.
            if (_popup != null) {
                Destroy(Popup.gameObject);
            }
        }

        IEnumerator UpdateCollector()
        {
            while (true) {
                yield return new WaitForSeconds(1);

                CheckCollector();
            }
        }

        void CheckCollector()
        {
            if (IsEnabled) {
                // Shows the popup only above the threshold. Collecting is allowed only while the
                // player's hold of this currency is below the storage cap, so a hold of 9999 with
                // a cap of 10000 stays collectable.
                if (CurrentResourceHold > ResourceCollectingThreshold) {
                    Popup.gameObject.SetActive(true);

                    var hold = CollectorCalculator.GetCurrentPlayerHold(_buildingProperties.BuildingCommon, ClientCache.OwnPlayer);

                    if (Popup.Icon != null) {
                        switch (_buildingProperties.BuildingCommon.Type) {
                            case (int)TypeEnums.BuildingType.CreditCollector:
                                Popup.Icon.SetIcon(CurrencyType.Credit);
                                break;
                            case (int)TypeEnums.BuildingType.PlasticCollector:
                                Popup.Icon.SetIcon(CurrencyType.Plastic);
                                break;
                            case (int)TypeEnums.BuildingType.AlloyCollector:
                                Popup.Icon.SetIcon(CurrencyType.Alloy);
                                break;
                            case (int)TypeEnums.BuildingType.ExoCollector:
                                Popup.Icon.SetIcon(CurrencyType.Exo);
                                break;
                        }
                    }

                    Popup.SetCollectable(hold < (int)MaxResourcePlayerStorage);
                }
                else {
                    Popup.gameObject.SetActive(false);
                }
            }
            else {
                // Reading Popup here creates it if needed, so while disabled the popup still gets
                // created and is then hidden.
                if (Popup != null) {
                    Popup.gameObject.SetActive(false);
                }
            }
        }

        IEnumerator CheckAndDisplayBonus()
        {
            // Waits the minimum delay first, then polls every frame until the bonus callback has
            // run, however long that takes.
            yield return new WaitForSeconds(_bonusEffectMinDelay);

            //wait until we either get a bonus result or know there is no bonus
            while (!_bonusCallReceived) {
                yield return null;
            }

            if (_bonusCallResult != null && _bonusCallResult.BonusAmount > 0) {
                DisplayBonusCollectingEffect(_bonusCallResult.BonusAmount);
            }

            // Reset for the next Collect call.
            _bonusCallReceived = false;
        }

        IEnumerator DisplayCollectingEffect(float amount)
        {
            // Yields one frame first. Amounts below 1, such as 0.6, truncate to 0 and show
            // nothing.
            yield return null;

            if ((int)amount != 0) {
                // The spawner's effect prefab is set before StartEffect, so the effect uses this
                // collector's particles.
                _resourceCollectionEffectSpawner.CurrencyEffectConfig.CollectionEffect = CollectingParticlePrefab;

                _resourceCollectionEffectSpawner.StartEffect(amount, _buildingProperties.Type);

                AmountCollected.Display(amount);
            }
        }

        void DisplayBonusCollectingEffect(float amount)
        {
            if ((int)amount != 0) {
                // Shows the amount with a plus sign, so 25 becomes "+25".
                BonusAmountCollected.Display("+" + amount);
            }
        }
    }
}
