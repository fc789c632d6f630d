/*
 * Switches a galaxy object's level-difference target highlight between a static sprite and a
 * pooled animated prefab. The animation is chosen only while the object is reported visible and
 * the main camera's orthographic size is at most 15. ToggleLevelDiffHighlightActive picks which of
 * the two is shown. UpdateTargetGraphics records visibility and asks the parent to refresh its
 * relic level or station target, and Update repeats that request each frame while the static
 * sprite's state disagrees with the zoom. Spawned animations sit under the parent's Graphics
 * transform and are found again by a prefab name cached once for all instances.
 */
using CommonData.TypeEnums;
using LpClient.Utility.Generic;
using LpClient.Utility.Pooling;
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.PlanetTarget
{
    public class PlanetTargetAnimationController : MonoBehaviour
    {
        /// <summary>
        /// An orthographic size of 20 counts as too far; 15 or less still allows the animation.
        /// </summary>
        private static readonly float MaxZoomToShowTargetAnimation = 15f;

        public GalaxyObject ParentObject;
        public GameObject StaticGraphics;
        public SpriteRenderer StaticGraphicsSpriteRenderer;
        public GameObject AnimatedGraphicsPrefab;

        public LvlDiffHighlightAnimation ActivePlanetTargetAnimator;

        /// <summary>
        /// Static, so the first instance to wake sets it and every later instance reuses that name,
        /// even if its own prefab is named differently.
        /// </summary>
        private static string _animatedGraphicsPrefabName;

        private bool _isVisible;
        private bool _isTargetHighlightActive;

        private bool IsTooFarForTargetAnimation
        {
            get
            {
                // With no main camera the object is never considered too far.
                return Camera.main != null && Camera.main.orthographicSize > MaxZoomToShowTargetAnimation;
            }
        }

        private bool ShouldUseTargetAnimation
        {
            get { return IsTooFarForTargetAnimation == false && _isVisible; }
        }

        private void Awake()
        {
            if (_animatedGraphicsPrefabName == null)
            {
                _animatedGraphicsPrefabName = AnimatedGraphicsPrefab.name;
            }
        }

        private void Update()
        {
            if (StaticGraphics != null)
            {
                // The static sprite showing while zoomed in close enough to animate, or hidden
                // while zoomed out, are the two mismatches; either one repeats the refresh every
                // frame until the state agrees.
                if (!IsTooFarForTargetAnimation && StaticGraphics.activeSelf == true)
                {
                    UpdateTargetGraphics(_isVisible);
                }
                else if (IsTooFarForTargetAnimation && StaticGraphics.activeSelf == false)
                {
                    UpdateTargetGraphics(_isVisible);
                }

                // With the highlight off, the static sprite is forced hidden whatever enabled it.
                if (!_isTargetHighlightActive && StaticGraphics.activeSelf == true)
                {
                    StaticGraphics.SetActive(false);
                }
            }
        }

        public void UpdateTargetGraphics(bool isVisible)
        {
            // Stored before the early return, so a later ToggleLevelDiffHighlightActive(true)
            // decides with the current visibility.
            _isVisible = isVisible;

            // Early return if this overlay doesn't have to be shown.
            if (!_isTargetHighlightActive)
            {
                return;
            }

            // Only relics and stations trigger a refresh; any other type just keeps the stored
            // visibility.
            switch ((GalaxyObjectType)ParentObject.Data.Type)
            {
                case GalaxyObjectType.Relic:
                    ParentObject.UpdateLevel();
                    break;
                case GalaxyObjectType.Station:
                    ParentObject.UpdateTargetId();
                    break;
            }
        }

        public void ToggleLevelDiffHighlightActive(bool isActive)
        {
            _isTargetHighlightActive = isActive;

            // Active shows exactly one of static sprite or animation; inactive hides both.
            if (isActive)
            {
                if (ShouldUseTargetAnimation)
                {
                    StaticGraphics.SetActive(false);
                    TogglePlanetTargetAnimationWrapper(true);
                }
                else
                {
                    StaticGraphics.SetActive(true);
                    TogglePlanetTargetAnimationWrapper(false);
                }
            }
            else
            {
                StaticGraphics.SetActive(false);
                TogglePlanetTargetAnimationWrapper(false);
            }
        }

        private void TogglePlanetTargetAnimationWrapper(bool isActive)
        {
            // Clears earlier instances first so a new spawn does not sit beside an old one.
            RecycleAnimation();

            if (isActive)
            {
                // Spawn new one.
                ActivePlanetTargetAnimator =
                    SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.SpawnType<LvlDiffHighlightAnimation>(
                        AnimatedGraphicsPrefab);
                ActivePlanetTargetAnimator.transform.SetParent(ParentObject.Graphics.transform, false);
                // Renamed to the cached name so GetExistingPlanetTargetAnimation can locate it
                // with Transform.Find.
                ActivePlanetTargetAnimator.gameObject.name = _animatedGraphicsPrefabName;
                ActivePlanetTargetAnimator.gameObject.SetActive(true);
            }
        }

        public void SetLevelDiffHighlightColor(Color color)
        {
            // The animated path colors only the renderers of the first animation layer; otherwise
            // the static sprite is tinted directly.
            if (ShouldUseTargetAnimation && ActivePlanetTargetAnimator != null)
            {
                var renderers = ActivePlanetTargetAnimator.PlanetTargetAnimationLayers[0].Renderers;
                var materialPropertyBlock = new MaterialPropertyBlock();

                foreach (var r in renderers)
                {
                    // The block is read back per renderer before _Color is set, so other
                    // per-renderer properties survive, and no material instance is created.
                    r.GetPropertyBlock(materialPropertyBlock);
                    materialPropertyBlock.SetColor("_Color", color);
                    r.SetPropertyBlock(materialPropertyBlock);
                }
            }
            else
            {
                StaticGraphicsSpriteRenderer.color = color;
            }
        }

        public void RecycleAnimation()
        {
            // Repeats until no child with the cached name remains, so duplicates are cleared too;
            // the loop ends only if Recycle moves the child out of Graphics or renames it.
            for (Transform existingPlanetTargetAnimation =
                    GetExistingPlanetTargetAnimation();
                existingPlanetTargetAnimation != null;
                existingPlanetTargetAnimation = GetExistingPlanetTargetAnimation())
            {
                SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Recycle(existingPlanetTargetAnimation);
            }

            // Cleared even when nothing was found.
            ActivePlanetTargetAnimator = null;
        }

        private Transform GetExistingPlanetTargetAnimation()
        {
            // A plain name makes Transform.Find match direct children of Graphics only.
            return ParentObject.Graphics.transform.Find(_animatedGraphicsPrefabName);
        }
    }
}
