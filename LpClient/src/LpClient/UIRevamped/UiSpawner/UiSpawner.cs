/*
 * Spawns and tracks NGUI screens under the current UIRoot. Start maps each prefab's
 * AbstractUIDisplayer to its first interface type, or to its own type when it has none, so
 * Spawn<T> can find the prefab by T. SpawnUiPrefab reuses an existing clone under the root or adds
 * a new one, and records the time in either case. A repeating cleanup destroys tracked screens
 * that are inactive and older than the cleanup interval. Roots come from RegisterUiRoot or from a
 * scene search.
 */
using LpClient.Combat.UI;
using LpClient.Utility.Generic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LpClient.UIRevamped.UiSpawner
{
    public class UiSpawner : SingletonMonoBehaviourSimple<UiSpawner>
    {
        public float UiCleanUpIntervalSeconds;
        public float UiMaxLifeSpanSeconds;

        public UIRoot UiRoot
        {
            // Walks the registered roots from newest to oldest, drops destroyed ones and returns
            // the first active one. Otherwise it searches the scene, which in Unity finds only
            // active objects, and caches the hit; failing that, it returns the oldest inactive
            // registered root, or null.
            get
            {
                UIRoot unactiveUiRoot = null;
                for (var i = _uiRoots.Count - 1; i >= 0; i--)
                {
                    var uiRoot = _uiRoots[i];
                    if (uiRoot == null)
                        _uiRoots.RemoveAt(i);
                    else if (!uiRoot.gameObject.activeInHierarchy)
                        unactiveUiRoot = uiRoot;
                    else if (uiRoot.gameObject.activeInHierarchy)
                        return uiRoot;
                }
                var foundUiRoot = FindObjectOfType<UIRoot>();
                if (foundUiRoot == null)
                {
                    return unactiveUiRoot;
                }
                _uiRoots.Add(foundUiRoot);
                return foundUiRoot;
            }
        }

        public GameObject[] UiPrefabs;

        private TimeSpan _uiCleanUpIntervalTimeSpan;

        private readonly List<UIRoot> _uiRoots = new List<UIRoot>();
        private readonly List<GameObject> _uiToBeCleanedUp = new List<GameObject>();
        /// <summary>
        /// Tracked screens mapped to the UTC time they were last spawned or reused; the cleanup
        /// compares against this time.
        /// </summary>
        private readonly Dictionary<GameObject, DateTime> _spawnedUis = new Dictionary<GameObject, DateTime>();
        /// <summary>
        /// The key is the type that Spawn&lt;T&gt; and GetPrefab&lt;T&gt; are called with.
        /// </summary>
        private Dictionary<Type, GameObject> _uiPrefabMap = new Dictionary<Type, GameObject>();

        public void RegisterUiRoot(UIRoot uiRoot)
        {
            if (_uiRoots.Contains(uiRoot)){
                return;
            }

            _uiRoots.Add(uiRoot);
        }

        void Start()
        {
            _uiCleanUpIntervalTimeSpan = TimeSpan.FromSeconds(UiCleanUpIntervalSeconds);
            // The first cleanup runs immediately, then again every UiCleanUpIntervalSeconds.
            InvokeRepeating("UiCleanUpProcedure", 0, UiCleanUpIntervalSeconds);

            foreach (var uiPrefab in UiPrefabs)
            {
                var displayer = uiPrefab.GetComponent<AbstractUIDisplayer>();
                if (displayer != null)
                {
                    // Only the first interface reported by GetInterfaces becomes the key, and
                    // Dictionary.Add throws if two prefabs map to the same key.
                    var interfaces = displayer.GetType().GetInterfaces();
                    if (interfaces.Length > 0)
                    {
                        _uiPrefabMap.Add(displayer.GetType().GetInterfaces()[0], uiPrefab);
                    }
                    else
                    {
                        _uiPrefabMap.Add(displayer.GetType(), uiPrefab);
                    }
                }
            }
        }

        private void UiCleanUpProcedure()
        {
            // Items are collected first and removed afterwards, because the dictionary can't be
            // changed while it is being enumerated.
            _uiToBeCleanedUp.Clear();

            foreach (var element in _spawnedUis)
            {
                var go = element.Key;
                // Destroyed objects compare equal to null in Unity, so their entries are dropped.
                if (element.Key == null)
                {
                    _uiToBeCleanedUp.Add(go);
                    continue;
                }

                // Active screens are never removed, however old they are.
                if (go.activeSelf)
                {
                    continue;
                }

                // Example: with a 30 s interval, a hidden screen last spawned 40 s ago is
                // destroyed, while one spawned 20 s ago waits for a later pass.
                if (DateTime.UtcNow - element.Value > _uiCleanUpIntervalTimeSpan)
                {
                    _uiToBeCleanedUp.Add(go);
                    continue;
                }
            }

            foreach (var element in _uiToBeCleanedUp)
            {
                _spawnedUis.Remove(element);
                NGUITools.Destroy(element);
            }
        }

        public GameObject GetUiGameObject(string gameObjectName)
        {
            // Matches by substring of the object name and returns the first tracked object found,
            // or null.
            return _spawnedUis.Keys.FirstOrDefault(uiElement => uiElement.name.Contains(gameObjectName));
        }

        public void DestroyUiGameObject(string gameObjectName)
        {
            var target = GetUiGameObject(gameObjectName);
            // The overload below ignores a null result.
            DestroyUiGameObject(target);
        }

        public void DestroyUiGameObject(GameObject target)
        {
            if (target != null)
            {
                _spawnedUis.Remove(target);
                NGUITools.Destroy(target);
            }
        }

        public GameObject SpawnUiPrefab(GameObject prefab, bool trackObjectExistence = true)
        {
            // Unity names copies after the prefab plus "(Clone)", so a child with that name is
            // reused and reactivated instead of adding a second copy.
            var child = UiRoot.transform.Find(prefab.name + "(Clone)");
            if (child == null)
            {
                var spawnedUi = NGUITools.AddChild(UiRoot.gameObject, prefab);
                // Untracked screens are never picked up by the cleanup.
                if (trackObjectExistence)
                {
                    _spawnedUis.Add(spawnedUi, DateTime.UtcNow);
                }
                
                return spawnedUi;
            }
            else
            {
                var spawnedUi = child.gameObject;

                // The indexer adds or updates, so a reused screen is tracked with a fresh time
                // even when it was first spawned untracked.
                _spawnedUis[spawnedUi] = DateTime.UtcNow;
                spawnedUi.SetActive(true);

                return spawnedUi;
            }
        }

        public GameObject SpawnUiPrefabWithoutRoot(GameObject prefab, bool spawnAsActive = false)
        {
            // The copy has no parent; AttachUiToCurrentUiRoot can place it under a root later.
            var spawnedUi = Instantiate(prefab);
            spawnedUi.SetActive(spawnAsActive);
            return spawnedUi;
        }

        /// <param name="trackExistence">If set to false, awake wont be instantly called, but will be called on set active</param>
        public T Spawn<T>(bool trackExistence = true)
        {
            // T must be the key that Start stored, usually the displayer's first interface;
            // otherwise this throws.
            var prefab = GetPrefab<T>();
            if (prefab != null)
            {
                var spawnedUi = SpawnUiPrefab(prefab, trackExistence);
                var ui = spawnedUi.GetComponent<T>();

                return ui;
            }

            throw new NotImplementedException("not implemented for type " + typeof(T));
        }

        public GameObject GetPrefab<T>()
        {
            if (_uiPrefabMap.ContainsKey(typeof(T)))
            {
                return _uiPrefabMap[typeof(T)];
            }

            return null;
        }

        public void AttachUiToCurrentUiRoot(GameObject go, bool attachAsActive, Action onAttachSuccess = null)
        {
            // Runs as a coroutine so that attaching can wait until a UI root exists.
            StartCoroutine(StartAttaching(go, attachAsActive, onAttachSuccess));
        }

        public void SetAnchor(UIWidget uiWidget, GameObject go, int rLeft, int rBottom, int rRight, int rTop, int left, int bottom, int right, int top)
        {
            var target = go != null ? go.transform : null;
            uiWidget.leftAnchor.Set(target, rLeft, left);
            uiWidget.rightAnchor.Set(target, rRight, right);
            uiWidget.topAnchor.Set(target, rTop, top);
            uiWidget.bottomAnchor.Set(target, rBottom, bottom);
            uiWidget.ResetAnchors();
            uiWidget.UpdateAnchors();
        }

        private IEnumerator StartAttaching(GameObject go, bool attachAsActive, Action onAttachSuccess)
        {
            // Polls once per frame until a root is available.
            while (UiRoot == null)
            {
                yield return null;
            }

            var parent = UiRoot.gameObject;

            if (go != null && parent != null)
            {
                var t = go.transform;
                t.parent = parent.transform;

                // Resetting the local transform puts the object at the root's origin with no
                // rotation and unit scale.
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
                go.SetActive(attachAsActive);
            }

            // The callback runs even when go is null.
            if (onAttachSuccess != null)
            {
                onAttachSuccess();
            }
        }
    }
}
