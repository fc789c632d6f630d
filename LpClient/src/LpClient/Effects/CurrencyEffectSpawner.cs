/*
 * Plays a currency collection animation in which icons, their number scaled to the collected
 * amount, fly one after another from a start transform to a destination and are recycled after one
 * second. Coroutines run on the BaseMono the caller supplies. Icons live under a shared UI panel
 * that is found or created under the UI root. Live icons are tracked so that a game state switch
 * can stop the coroutines and recycle them. OnDone fires when the last tracked icon has been
 * removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommonData.TypeEnums;
using LpClient.Audio;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Effects
{
    public class CurrencyEffectSpawner
    {
        /// <summary>
        /// Child name under the UI root, looked up first so spawners reuse one panel.
        /// </summary>
        private const string CurrencyEffectContainerName = "CurrencyEffectContainer";
        /// <summary>
        /// Icons currently in flight; entries are removed as icons are recycled, and the list
        /// becoming empty triggers OnDone.
        /// </summary>
        private readonly List<GameObject> _currentEffects = new List<GameObject>();
        private Transform _startPositionTransform;
        private Vector3 _worldSpaceStartPosition;
        private Vector3 _screenSpaceStartPosition;
        private GameObject _containerPanel;
        /// <summary>
        /// Starts with an empty handler, so Invoke works with no subscribers.
        /// </summary>
        public event Action OnDone = () => { };

        public CurrencyEffectSpawner(MonoBehaviour baseMono, Transform container, CurrencyEffectConfig config)
        {
            BaseMono = baseMono;
            Container = container;
            Config = config;

            if (_containerPanel == null)
            {
                GameObject uiRootGameObject = SingletonMonoBehaviourSimple<UiSpawner>.Instance.UiRoot.gameObject;

                Transform containerTransform = uiRootGameObject.transform.FindChild(CurrencyEffectContainerName);
                if (containerTransform == null)
                {
                    _containerPanel = new GameObject(CurrencyEffectContainerName);
                    UIPanel panel = _containerPanel.AddComponent<UIPanel>();
                    panel.transform.parent = uiRootGameObject.transform;
                    panel.transform.localScale = Vector3.one;
                    panel.gameObject.layer = uiRootGameObject.layer;
                    // A new panel gets depth 100 and the UI root's layer and scale, so icons
                    // render with the rest of the UI.
                    panel.depth = 100;
                }
                else
                {
                    // Retrieve the currency go
                    _containerPanel = containerTransform.gameObject;
                }
            }

            // On each game state switch, the running effect is cut short.
            Events.AddListener<GameStatePostSwitchEvent>(HandleGameStatePostSwitch);
        }

        public MonoBehaviour BaseMono { get; set; }

        public Transform Container { get; private set; }

        public Vector3 Destination { get; set; }

        public CurrencyEffectConfig Config { get; private set; }

        private void HandleGameStatePostSwitch(GameStatePostSwitchEvent e)
        {
            if (BaseMono != null)
            {
                // Stops every coroutine on BaseMono, including pending spawns, not only this
                // spawner's.
                BaseMono.StopAllCoroutines();
            }
            foreach (GameObject effect in _currentEffects)
            {
                if (effect != null)
                {
                    effect.Recycle();
                }
            }

            _currentEffects.Clear();
        }

        public void StartEffect(Transform startPositionTransform, Vector3 destination, float amount, CurrencyType type, bool useWorldSpace = true, bool fixedStartPosition = false)
        {
            _startPositionTransform = startPositionTransform;
            // Both start positions are captured now for fixedStartPosition runs; otherwise each
            // icon reads the transform again when it spawns and follows a moving start point.
            _worldSpaceStartPosition = UIBuildingFollowing.GetCameraPosition(startPositionTransform.position);
            _screenSpaceStartPosition = startPositionTransform.position;
            Destination = destination;
            BaseMono.StartCoroutine(StartCollectionEffect(amount, type, useWorldSpace, fixedStartPosition));
        }

        private IEnumerator StartCollectionEffect(float amount, CurrencyType type, bool useWorldSpace, bool fixedStartPosition)
        {
            // The icon count is the amount divided by ResourcesNeededPerIcon, capped at MaxIcons,
            // and the loop runs while the index is below that fraction: 2500 at 1000 per icon
            // gives 2.5, which makes three icons. A zero amount spawns none, so that run raises no
            // OnDone.
            var iconAmount = Math.Min(amount / Config.ResourcesNeededPerIcon, Config.MaxIcons);
            for (var i = 0; i < iconAmount; i++)
            {
                var spawnFrequencyMin = Config.MinSpawnFrequency;
                var spawnFrequencyMax = Config.MaxSpawnFrequency;
                var spawnFrequency = UnityEngine.Random.Range(spawnFrequencyMin, spawnFrequencyMax);
                // Waiting for each spawn coroutine spaces icons by a random delay between
                // MinSpawnFrequency and MaxSpawnFrequency.
                yield return BaseMono.StartCoroutine(SpawnCurrencyIcon(spawnFrequency, type, useWorldSpace, fixedStartPosition));
            }
        }

        private IEnumerator SpawnCurrencyIcon(float spawnFrequency, CurrencyType type, bool useWorldSpace, bool fixedStartPosition)
        {
            yield return new WaitForSeconds(spawnFrequency);

            // Icons come from a recycle pool under the shared panel, and the widget is told its
            // parent changed so it picks up that panel.
            GameObject effect = _containerPanel.SpawnRecyclableChild(Config.CollectionEffect);
            effect.transform.localScale = new Vector3(1f, 1f, 1f);
            HandlePanelChange(effect);
            Vector3 startPosition;
            if (useWorldSpace)
            {
                if (fixedStartPosition)
                {
                    startPosition = _worldSpaceStartPosition;
                }
                else
                {
                    startPosition = UIBuildingFollowing.GetCameraPosition(_startPositionTransform.position);
                }
            }
            else
            {
                if (fixedStartPosition)
                {
                    startPosition = _screenSpaceStartPosition;
                }
                else
                {
                    startPosition = _startPositionTransform.position;
                }
            }
            effect.transform.position = startPosition;
            effect.GetComponent<CollectionEffect>().Set(type);
            // The Bezier flight lasts one second and does not remove the icon; DestroyAndRemove
            // recycles it after the same second.
            effect.GetComponent<Bezier>().StartBezier(startPosition, Destination, 1, false);

            _currentEffects.Add(effect);
            BaseMono.StartCoroutine(DestroyAndRemove(1.0f, type, effect));
        }

        private static void HandlePanelChange(GameObject effect)
        {
            UIWidget widget = effect.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.ParentHasChanged();
            }
        }

        private IEnumerator DestroyAndRemove(float seconds, CurrencyType type, GameObject gameObject)
        {
            yield return new WaitForSeconds(seconds);

            _currentEffects.Remove(gameObject);
            gameObject.Recycle();

            // Each gem icon plays the gem bar sound as it is recycled.
            if (type == CurrencyType.Gem)
            {
                AudioManager.Instance.PlaySound(SoundName.GemBarFilling);
            }

            // Checked after every removal, so OnDone can fire again if a later run fills the list
            // again.
            if (_currentEffects.Count == 0)
            {
                OnDone.Invoke();
            }
        }
    }
}
