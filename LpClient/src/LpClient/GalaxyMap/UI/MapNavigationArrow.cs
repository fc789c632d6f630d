/*
 * Drives a pooled arrow that points toward a galaxy map target and fades in and out. Initialize
 * stores the bookmark manager, type, target and position, then spawns the indicator prefab matched
 * by type, which starts both renderers clear and shifts the arrow along world forward. Callers
 * then set targets with LerpToNewAngle and LerpToNewColorRatio, and two coroutines started in
 * OnEnable ease the rotation and color toward those targets each frame, at speeds read from the
 * manager. Reset clears this state, destroys the indicator and restores the transform, while the
 * target events run one-shot handlers.
 */
using System;
using System.Collections;
using System.Linq;
using Common.Enum;
using CommonData;
using LpClient.GalaxyMap.Manager;
using LpClient.Utility.Pooling;
using UnityEngine;
using Math = System.Math;
using Random = UnityEngine.Random;

namespace LpClient.GalaxyMap.UI
{
    public class MapNavigationArrow : PoolObject
    {
        public Transform GraphicsContainer;
        public MeshRenderer ArrowRenderer;

        /// <summary>
        /// Lookup table of indicator prefabs, searched by bookmark type in SpawnIndicatorObject.
        /// </summary>
        public BookmarkIndicator[] BookmarkIndicators;
        
        /// <summary>
        /// The displayed ratio; _newColorRatio is the target (only ever 0 or 1) and _colorProgress
        /// the lerp factor that climbs toward 1.
        /// </summary>
        private float _currentColorRatio;
        private float _newColorRatio;
        private float _colorProgress;
        private float _angleProgress;
        private bool _isIndicatorTinted;
        
        private GameObject _currentIndicatorObject;
        private MeshRenderer _indicatorRenderer;
        private GalaxyBookmarkManager _bookmarkManager;
        
        private Quaternion _newAngle = Quaternion.identity;

        /// <summary>
        /// Shared by all arrows and cycling through 0..99 to give each initialization a different
        /// forward offset.
        /// </summary>
        private static int _navigationCount;
        
        public bool IsActive { get; set; }

        public bool IsCulled { get; set; }
        public bool ForceShowIndicator { get; set; }

        public GalaxyPositionData PositionData { get; set; }

        public Guid TargetId { get; set; }

        public Color BookmarkTint { get; set; }

        public GalaxyBookmarkType BookmarkType { get; set; }

        public Action<Guid> OnTargetMovedHandler { get; set; }

        public Action<Guid, Vector2> OnTargetSpottedHandler { get; set; }

        /// <summary>
        /// Without a manager the speed is 0, so progress never advances and both fade and turn stay
        /// where they are.
        /// </summary>
        private float ColorLerpSpeed => _bookmarkManager != null ? _bookmarkManager.ColorLerpSpeed : 0f;

        private float AngleLerpSpeed => _bookmarkManager != null ? _bookmarkManager.AngleLerpSpeed : 0f;

        public void Initialize(GalaxyBookmarkManager bookmarkManager, GalaxyBookmarkType galaxyBookmarkType, Guid targetId, GalaxyPositionData galaxyPositionData)
        {
            _bookmarkManager = bookmarkManager;
            
            BookmarkType = galaxyBookmarkType;
            TargetId = targetId;
            PositionData = galaxyPositionData;

            // The old indicator is destroyed before spawning, so a reused arrow carries only the
            // one for the new type.
            RemoveCurrentIndicatorObject();
            SpawnIndicatorObject(BookmarkType);
        }
        
        protected override void Reset()
        {
            IsActive = false;
            IsCulled = false;
            ForceShowIndicator = false;
            PositionData = null;
            TargetId = Guid.Empty;
            BookmarkTint = Color.clear;
            BookmarkType = GalaxyBookmarkType.None;
            OnTargetMovedHandler = null;
            OnTargetSpottedHandler = null;

            _isIndicatorTinted = false;
            _currentColorRatio = 0;
            _colorProgress = 0;
            _newColorRatio = 0;
            _newAngle = Quaternion.identity;
            _angleProgress = 0;

            if (_currentIndicatorObject != null)
            {
                Destroy(_currentIndicatorObject);
            }

            _indicatorRenderer = null;
            _bookmarkManager = null;
            
            CachedTransform.localRotation = Quaternion.identity;
            CachedTransform.localPosition = Vector3.zero;
            CachedTransform.localScale = Vector3.one;
        }
        
        private void SpawnIndicatorObject(GalaxyBookmarkType galaxyBookmarkType)
        {
            BookmarkIndicator bookmark = null;
            
            // If several entries share the type, the loop keeps the last one; with none, no
            // indicator is spawned and the colors are not initialized.
            foreach (var variable in BookmarkIndicators.Where(indicator => indicator.Type == galaxyBookmarkType))
            {
                bookmark = variable;
            }

            if (bookmark != null)
            {
                _isIndicatorTinted = bookmark.IsIndicatorTinted;

                _currentIndicatorObject = Instantiate(bookmark.IndicatorPrefab, GraphicsContainer);
                
                _currentIndicatorObject.transform.localPosition = new Vector3(0, -0.8f, 0);
                _currentIndicatorObject.transform.localScale = Vector3.one;

                InitializeMaterial(bookmark.Tint);
            }
        }

        private void RemoveCurrentIndicatorObject()
        {
            if (_currentIndicatorObject != null)
            {
                Destroy(_currentIndicatorObject);
            }
        }
        
        //Initializing the property block that will be used to control color of rendered meshes
        private void InitializeMaterial(Color tint)
        {
            var indicatorRenderer = _currentIndicatorObject.GetComponentInChildren<MeshRenderer>();

            BookmarkTint = tint;
            _indicatorRenderer = indicatorRenderer;
            
            // Both renderers start fully transparent, so the arrow stays invisible until
            // LerpToNewColorRatio raises the target.
            SetIndicatorColor(Color.clear);
            SetArrowColor(Color.clear);

            transform.Translate(Vector3.forward * GetNextSuitableOffset(), Space.World);
        }

        //Sets the color of the currentIndicatorRenderer using the property block
        private void SetIndicatorColor(Color color)
        {
            if (_indicatorRenderer != null)
            {
                SetPropertyBlockColor(_indicatorRenderer, color);
            }
        }
        
        //Sets the color of the ArrowRenderer using the property block
        private void SetArrowColor(Color newColor)
        {
            if (ArrowRenderer != null)
            {
                SetPropertyBlockColor(ArrowRenderer, newColor);
            }
        }

        private float GetNextSuitableOffset()
        {
            if (_navigationCount > 99)
            {
                _navigationCount = 0;
            }

            // Post-increment returns the count before adding one: counts 0, 1 ... 99 yield 0, 0.01
            // ... 0.99, then the next call sees 100, resets and returns 0.
            return _navigationCount++ / 100f;
        }

        //internal Event Lifecycle methods
        private void OnEnable()
        {
            // These run only while the object is enabled; OnDisable stops them and re-enabling
            // starts fresh ones that pick up the stored progress.
            StartCoroutine(LerpToNewColorRatioCoroutine());
            StartCoroutine(LerpToNewAngleCoroutine());
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        public void ToggleActive(bool isActive)
        {
            IsActive = isActive;
            
            ToggleGraphicsContainer(isActive);
        }
        
        public void ToggleGraphicsContainer(bool isActive)
        {
            if (GraphicsContainer != null)
            {
                GraphicsContainer.gameObject.SetActive(isActive);
            }
        }

        public void LerpToNewAngle(Quaternion newAngle)
        {
            // Resetting progress restarts the easing from whatever rotation the arrow has now.
            _angleProgress = 0;
            _newAngle = newAngle;
        }
        
        //handles the smooth transition into the newly calculated angle to point at
        private IEnumerator LerpToNewAngleCoroutine()
        {
            while (true)
            {
                if (_angleProgress < 1)
                {
                    // Progress is added before it is used and each frame starts from the current
                    // rotation, so the arrow eases out; with speed 0.1 the factor goes 0.1, 0.2
                    // ... and reaches 1 after about ten frames, then turning stops until a new
                    // angle arrives.
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, _newAngle,
                        _angleProgress += AngleLerpSpeed);

                    if (_currentIndicatorObject != null)
                    {
                        // Counter-rotates the indicator by the inverse of the arrow's rotation.
                        _currentIndicatorObject.transform.localRotation = Quaternion.Inverse(transform.localRotation);
                    }
                }

                yield return null;
            }
        }

        public void LerpToNewColorRatio(float newColorRatio)
        {
            // Snaps the input to a binary target: culled or below 0.05 fades out, anything else
            // fades in fully, so 0.3 becomes 1 and 0.04 becomes 0.
            if (IsCulled || newColorRatio < 0.05f)
            {
                newColorRatio = 0;
            }
            else
            {
                newColorRatio = 1;
            }

            // A repeated call with the same target leaves progress alone, so a running fade is not
            // restarted.
            if (ColorRatioValueChanged(newColorRatio))
            {
                _colorProgress = 0;
                _newColorRatio = newColorRatio;
            }
        }

        private bool ColorRatioValueChanged(float newColorRatio)
        {
            return Math.Abs(_newColorRatio - newColorRatio) > 0.000001f;
        }

        //handles the smooth transition into the newly calculated color using the float ColorRatio
        private IEnumerator LerpToNewColorRatioCoroutine()
        {
            while (true)
            {
                if (_colorProgress < 1)
                {
                    var newColorRatio = Mathf.Lerp(_currentColorRatio, _newColorRatio,
                        _colorProgress += ColorLerpSpeed);

                    // Feeding the result back as the next start makes the fade ease out like the
                    // rotation.
                    _currentColorRatio = newColorRatio;
                    
                    var newColor = Color.Lerp(Color.clear, BookmarkTint, newColorRatio);

                    // Near zero the whole container is hidden instead of being drawn transparent.
                    if (newColorRatio < 0.000001f)
                    {
                        ToggleGraphicsContainer(false);
                    }
                    else
                    {
                        ToggleGraphicsContainer(true);

                        SetArrowColor(newColor);
                        
                        // Untinted indicators fade as white by the same ratio, while the arrow
                        // takes the bookmark tint.
                        SetIndicatorColor(_isIndicatorTinted
                            ? newColor
                            : Color.Lerp(Color.clear, Color.white, newColorRatio));
                    }
                }

                yield return null;
            }
        }

        //internal event methods
        public void OnTargetSpotted(Guid targetId, Vector2 targetPosition)
        {
            if (OnTargetSpottedHandler != null)
            {
                OnTargetSpottedHandler(targetId, targetPosition);
                // The handler fires once and is then cleared.
                OnTargetSpottedHandler = null;
            }
        }

        public void OnTargetMoved(Guid targetId)
        {
            if (OnTargetMovedHandler != null)
            {
                OnTargetMovedHandler(targetId);
                OnTargetMovedHandler = null;
                return;
            }

            // With no one-shot handler pending, a moved target has its bookmark removed through
            // the manager.
            if (BookmarkType != GalaxyBookmarkType.None)
            {
                _bookmarkManager.RemoveGalaxyBookmark(targetId);
            }
        }

        private void SetPropertyBlockColor(Renderer r, Color color)
        {
            // Reading the existing block first keeps the renderer's other per-renderer properties;
            // only _Color is overwritten.
            var propertyBlock = new MaterialPropertyBlock();

            r.GetPropertyBlock(propertyBlock);
            propertyBlock.SetColor("_Color", color);
            r.SetPropertyBlock(propertyBlock);
        }
    }

    /// <summary>
    /// Serializable so entries can be edited in the arrow's inspector array.
    /// </summary>
    [Serializable]
    public class BookmarkIndicator
    {
        public GalaxyBookmarkType Type;
        public GameObject IndicatorPrefab;
        public Color Tint;
        public bool IsIndicatorTinted;
    }
}
