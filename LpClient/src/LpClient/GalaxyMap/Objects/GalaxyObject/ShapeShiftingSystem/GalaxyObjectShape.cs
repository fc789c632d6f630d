/*
 * Configures how one kind of galaxy map object looks, applied to a GalaxyObject view that can be
 * switched between shapes. UpdateType resets the view to this shape's defaults, and the virtual
 * Update* hooks receive per-field data. UpdateCustom asks the subclass for the graphics entry
 * matching the view's subtype and level, applies sprite, scale, offsets, an optional pooled prefab
 * and animation clip, then raises OnUpdateCompleted. Extra children such as the disabled icon,
 * world-space canvas and overridden graphics are spawned, named for later lookup by name, and
 * removed in Reset. Initialize must run before any canvas is spawned or removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module.BuildingProperties;
using LpClient.GalaxyMap.UI;
using LpClient.GUI.Generic.AutoScripts;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using LpClient.Utility.Pooling;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem
{
    public abstract partial class GalaxyObjectShape : MonoBehaviour
    {
        /// <summary>
        /// Restored on every UpdateName so the name text always starts from the same spot.
        /// </summary>
        private static readonly Vector3 DefaultNameTextTransformPosition = new Vector3(0.1f, 0, 0);
        
        private string _objectName;
        
        /// <summary>
        /// Starts with an empty handler so Invoke in UpdateCustom works without subscribers.
        /// </summary>
        public event Action<GalaxyObject> OnUpdateCompleted = (a) => { };

        /// <summary>
        /// Applied to the world-space canvas and to every child of a spawned indicator prefab.
        /// </summary>
        private const int UiWorldSpaceLayer = 26;
        
        /// <summary>
        /// Canvas prefab and name come from Initialize; the name is later used to find the spawned
        /// canvas under the view.
        /// </summary>
        private GameObject _worldSpaceUiCanvasPrefab;
        private string _worldSpaceUiCanvasName;
        private string _disabledPrefabName;

        /// <summary>
        /// Applied in SetGraphics unless the graphics entry overrides it.
        /// </summary>
        public int DefaultSpriteSortingOrder = 29;
        [Header("Graphics Settings")]
        public Color TintColor;
        public Color DisabledColor;
        public GameObject DisabledPrefab;

        [Header("InfoContainer Settings")]
        public Vector2 InfoContainerOffset;
        public float InfoContainerMinScale = 1f;
        public float InfoContainerMaxScale = 10f;
        public bool ShowName;
        public bool ShowLevel;

        [Header("Collider Settings")]
        public Vector2 ColliderSize;

        public bool IsSelectable;

        public Sprite HighlightSprite;

        public bool ShowHighlightRing;
        [Header("Highlight Ring Settings")]
        public float HighlightScale = 1f;

        [Header("Indicator Settings")]
        public Vector2 IndicatorOffset;
        public float IndicatorLerpStartingPoint = 3f;
        public bool IndicatorReverseLerp;
        public bool IndicatorScaleWithCamera;
        public float IndicatorMinScale = 1f;
        public float IndicatorMaxScale = 10f;
        public Sprite IndicatorSprite;
        public GameObject IndicatorGraphicsPrefab;

        /// <summary>
        /// Built lazily from Type and cached once non-empty; the base Type gives None, so
        /// subclasses override Type to get their own name.
        /// </summary>
        protected string ObjectName
        {
            get
            {
                if (string.IsNullOrEmpty(_objectName))
                {
                    _objectName = Type.ToString();
                }

                return _objectName;
            }
        }

        /// <summary>
        /// Cached on first use, so DisabledPrefab must be assigned before any disabled icon is
        /// toggled or removed.
        /// </summary>
        private string DisabledPrefabName
        {
            get
            {
                if (_disabledPrefabName == null)
                {
                    _disabledPrefabName = DisabledPrefab.name;
                }

                return _disabledPrefabName;
            }
        }

        public virtual GalaxyObjectType Type
        {
            get { return GalaxyObjectType.None; }
        }

        protected virtual void Awake()
        {

        }

        /// <summary>
        /// Both fields are read by SpawnWorldSpaceUiCanvas and RemoveWorldSpaceUiCanvas.
        /// </summary>
        public void Initialize(GameObject worldSpaceUiCanvasPrefab)
        {
            _worldSpaceUiCanvasPrefab = worldSpaceUiCanvasPrefab;
            _worldSpaceUiCanvasName = _worldSpaceUiCanvasPrefab.name;
        }

        /// <summary>
        /// Puts the view into this shape's base state; data-specific hooks such as UpdateName and
        /// UpdateCustom are expected to run afterwards.
        /// </summary>
        public virtual void UpdateType(GalaxyObject view, GalaxyObjectType type)
        {
            view.Graphics.SetActive(true);

            view.transform.name = ObjectName;
            view.NameText.gameObject.SetActive(ShowName);
            view.LevelText.gameObject.SetActive(ShowLevel);
            // The info container starts at its minimum scale and the shape's offset.
            view.InfoContainer.transform.localScale = Vector3.one * InfoContainerMinScale;
            view.InfoContainer.transform.localPosition = InfoContainerOffset;

            var scaleWithCamera = view.InfoContainer.GetComponent<ScaleWithCamera>();
            view.InfoContainer.SetActive(true);
            scaleWithCamera.SetScale(InfoContainerMinScale, InfoContainerMaxScale);
            view.InfoContainer.GetComponent<AutoCenterMeshes>().enabled = true;
            // ScaleWithCamera on the info container gets its range but stays disabled, while
            // centering and fading are enabled.
            scaleWithCamera.enabled = false;
            view.InfoContainer.GetComponent<FadeWithCamera>().enabled = true;

            view.GetComponent<BoxCollider2D>().size = ColliderSize;
            // Non-selectable shapes keep the collider sized but disabled.
            view.GetComponent<BoxCollider2D>().enabled = IsSelectable;

            view.HighlightGraphics.transform.localScale = Vector3.one * HighlightScale;
            view.HighlightGraphics.GetComponent<SpriteRenderer>().sprite = HighlightSprite;
            view.SetHighlightColor(TintColor);
            view.ToggleHighlightActive(ShowHighlightRing);
            // A new type always starts with the level-difference highlight off, which hides both
            // the static and animated target graphics.
            view.PlanetTargetController.ToggleLevelDiffHighlightActive(false);

            var indicatorGraphicsLerpWithCamera = view.IndicatorGraphics.GetComponent<LerpColorWithCamera>();
            indicatorGraphicsLerpWithCamera.enabled = true;

            view.IndicatorGraphics.GetComponent<SpriteRenderer>().color = TintColor;
            view.IndicatorGraphics.GetComponent<SpriteRenderer>().sprite = IndicatorSprite;
            indicatorGraphicsLerpWithCamera.IsReverseLerp = IndicatorReverseLerp;
            // The indicator is tinted with TintColor and told at which zoom its color lerp begins
            // and in which direction.
            indicatorGraphicsLerpWithCamera.ZoomResolutionStartingPoint = IndicatorLerpStartingPoint;

            var scaleWithCameraOnIndicator = view.IndicatorGraphics.GetComponent<ScaleWithCamera>();

            scaleWithCameraOnIndicator.SetScale(IndicatorMinScale, IndicatorMaxScale);
            scaleWithCameraOnIndicator.SetPosition(Vector3.zero, Vector3.zero);
            // Scaling runs between IndicatorMinScale and IndicatorMaxScale, and position between
            // the origin and 2.5 units up; it is active only when IndicatorScaleWithCamera is set.
            scaleWithCameraOnIndicator.MaxPos = new Vector3(0, 2.5f, 0f);
            scaleWithCameraOnIndicator.enabled = IndicatorScaleWithCamera;

            view.IndicatorGraphics.transform.localScale = Vector3.one * IndicatorMinScale;
            view.IndicatorGraphics.transform.localPosition = IndicatorOffset;
            // The indicator is configured but left hidden.
            view.IndicatorGraphics.SetActive(false);

            view.UnderContruction.SetActive(false);
            view.ToggleLeaderSign(false);
            view.ToggleEventTimer(false);
            view.ToggleEventHealthBar(false);
        }

        public virtual void UpdateStation(GalaxyObject view, AllianceStationCommon stationCommon)
        {
        }

        public virtual void UpdateRelic(GalaxyObject view, RelicCommon relicCommon)
        {
        }
        
        public virtual void UpdateMemberCommon(GalaxyObject view, AllianceMemberCommon memberCommon)
        {
        }

        public virtual void UpdateName(GalaxyObject view, string objectName)
        {
            // Shapes that hide the name leave the text untouched.
            if (ShowName == false) return;
            
            view.NameText.transform.localPosition = DefaultNameTextTransformPosition;
            view.NameText.anchor = TextAnchor.LowerCenter;
            view.NameTextShadow.anchor = TextAnchor.LowerCenter;
            view.NameText.color = TintColor;
            // Text and shadow share one string; the info container is re-centered because the text
            // size changed.
            view.NameText.text = view.NameTextShadow.text = objectName;
            view.InfoContainer.GetComponent<AutoCenterMeshes>().ReCenter();
        }

        public virtual void UpdateSubType(GalaxyObject view, byte subType)
        {
        }

        /// <summary>
        /// The custom byte is not read here; this hook rebuilds graphics from the view's current
        /// data and is the only shown place that raises OnUpdateCompleted.
        /// </summary>
        public virtual void UpdateCustom(GalaxyObject view, byte custom)
        {
            SetGraphics(view);
            OnUpdateCompleted.Invoke(view);
        }

        public virtual void UpdateLevel(GalaxyObject view, byte level)
        {
            // Only the label changes; level-dependent graphics are rebuilt through UpdateCustom.
            if (ShowLevel == false) return;

            view.LevelText.text = level.ToString();
        }

        public virtual void UpdateCoordinate(GalaxyObject view, Guid clusterId, byte areaIndex, byte slotIndex,
            byte allianceSlotNumber)
        {
        }

        public virtual void UpdateTargetId(GalaxyObject view, Guid targetId)
        {
        }

        public virtual void HandleInteraction(GalaxyObject view,
            GalaxyObjectActions interaction)
        {
        }
        
        public virtual void HandleInfoButtonOnClick(GenericWorldSpaceButton caller, GalaxyObject selectedObject)
        {
        }

        protected GameObject SpawnUi(GameObject uiGameObject)
        {
            return SingletonMonoBehaviourSimple<UiSpawner>.Instance.SpawnUiPrefab(uiGameObject, true);
        }

        /// <summary>
        /// The canvas is parented with its local values kept, shrunk to 0.04 and tilted on X, then
        /// renamed so RemoveWorldSpaceUiCanvas finds it. GetComponent gives null if the prefab
        /// lacks GalaxyObjectDynamicActions.
        /// </summary>
        protected GalaxyObjectDynamicActions SpawnWorldSpaceUiCanvas(GalaxyObject view)
        {
            var worldSpaceUiCanvas = SingletonMonoBehaviourSimple<UiSpawner>.Instance.SpawnUiPrefab(_worldSpaceUiCanvasPrefab, true);
            worldSpaceUiCanvas.name = _worldSpaceUiCanvasName;
            worldSpaceUiCanvas.transform.SetParent(view.transform, false);
            worldSpaceUiCanvas.transform.localScale = Vector3.one * 0.04f;
            worldSpaceUiCanvas.transform.localRotation = Quaternion.Euler(-54.736f, 0, 0);
            worldSpaceUiCanvas.layer = UiWorldSpaceLayer; 
            return worldSpaceUiCanvas.GetComponent<GalaxyObjectDynamicActions>();
        }

        /// <summary>
        /// The canvas is destroyed, while overridden graphics go back to the pool.
        /// </summary>
        public virtual void Reset(GalaxyObject view)
        {
            RemoveWorldSpaceUiCanvas(view);
            RemoveOverriddenGraphics(view);
        }

        public virtual void SetUpWorldSpaceUiCanvas(GalaxyObject view)
        {
        }

        /// <summary>
        /// Returns true only when there was something to recycle; callers shown here ignore the
        /// result.
        /// </summary>
        private bool RemoveOverriddenGraphics(GalaxyObject view)
        {
            if (view.OverriddenGraphics != null)
            {
                SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Recycle(view.OverriddenGraphics);
                view.OverriddenGraphics = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the first direct child with the canvas name is removed, and Destroy takes effect at
        /// the end of the frame, so Find in the same frame can still return it.
        /// </summary>
        public virtual void RemoveWorldSpaceUiCanvas(GalaxyObject view)
        {
            var worldSpaceUiCanvas = view.transform.Find(_worldSpaceUiCanvasName);
            if (worldSpaceUiCanvas == null)
            {
                return;
            }

            Destroy(worldSpaceUiCanvas.gameObject);
        }
        
        protected void RemoveDisabledIcon(GalaxyObject view)
        {
            // Only the first icon named like the disabled prefab under Graphics is recycled.
            var disabledIcon = view.Graphics.transform.Find(DisabledPrefabName);
            if (disabledIcon != null)
            {
                SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Recycle(disabledIcon);
            }
        }

        protected void ToggleDisabledGraphics(GalaxyObject view, bool isDisabled)
        {
            ToggleDisabledColor(view, isDisabled);
            // Any existing icon is removed before a new one is spawned, so repeated calls start
            // from no icon.
            RemoveDisabledIcon(view);

            if (isDisabled)
            {
                var disabledIcon =
                    SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Spawn(DisabledPrefab);
                disabledIcon.name = DisabledPrefabName;
                disabledIcon.transform.SetParent(view.Graphics.transform, false);
                // The icon keeps the local position authored on the prefab itself.
                disabledIcon.transform.localPosition = DisabledPrefab.transform.localPosition;
            }
        }

        protected void ToggleDisabledColor(GalaxyObject view, bool isDisabled)
        {
            // White when enabled, removing any tint from the sprite.
            var color = isDisabled
                ? DisabledColor
                : Color.white;

            view.SpriteRenderer.color = color;

            // The first child of the sprite renderer, if any, gets the same color.
            if (view.SpriteRenderer.transform.childCount > 0)
            {
                view.SpriteRenderer.transform.GetChild(0).GetComponent<SpriteRenderer>().color = color;
            }
        }

        /// <summary>
        /// Subclasses return the graphics entry for a subtype and level, for example from tables
        /// built by FillTypeGraphicsTable.
        /// </summary>
        public abstract GalaxyObjectGraphics GetGraphicsParams(int subType, int level);

        public void SetGraphics(GalaxyObject view)
        {
            // Subtype and level come from the view's current data.
            var galaxyObjectGraphics = GetGraphicsParams(view.Data.SubType, view.Data.Level);
            
            SetGraphics(view, galaxyObjectGraphics);
        }

        public void SetGraphics(GalaxyObject view, GalaxyObjectGraphics galaxyObjectGraphics)
        {
            // Building properties are reset first; if an overridden prefab is reused or spawned
            // later in this method, the coroutine re-applies them.
            view.BuildingProperties.Reset();
            view.Graphics.transform.localScale = Vector3.one *
                                                 galaxyObjectGraphics.SizeScale;
            view.Graphics.transform.localPosition = galaxyObjectGraphics.GraphicsOffset;
            // The collider follows the same offset as the graphics.
            view.Collider.offset = galaxyObjectGraphics.GraphicsOffset;
            view.SpriteRenderer.sprite = galaxyObjectGraphics.StaticSprite;
            view.SpriteRenderer.sortingOrder = DefaultSpriteSortingOrder;
            view.SpriteRenderer.color = Color.white;
            // Sprite, sorting order, color and active state go back to defaults before the
            // optional overrides below change them.
            view.SpriteRenderer.gameObject.SetActive(true);

            if (galaxyObjectGraphics.OverrideIndicatorOffset)
            {
                view.IndicatorGraphics.transform.localPosition = galaxyObjectGraphics.IndicatorOffset;
            }

            if (galaxyObjectGraphics.OverrideInfoContainerOffset)
            {
                view.InfoContainer.transform.localPosition = galaxyObjectGraphics.InfoContainerOffset;
                view.InfoContainer.GetComponent<AutoCenterMeshes>().ReCenter();
            }

            if (galaxyObjectGraphics.OverrideGraphics)
            {
                // Only entries with OverrideGraphics touch the overridden prefab; otherwise any
                // previously spawned one is left in place.
                SpawnOverridenGraphics(view, galaxyObjectGraphics.GraphicsPrefab);
            }

            if (galaxyObjectGraphics.OverrideSpriteSortingOrder)
            {
                view.SpriteRenderer.sortingOrder = galaxyObjectGraphics.SpriteSortingOrder;
            }

            if (galaxyObjectGraphics.AnimationClip != null)
            {
                view.Animator.enabled = true;

                // A plain controller is wrapped in a new override controller; an existing override
                // controller is reused.
                var overrideController = view.Animator.runtimeAnimatorController as AnimatorOverrideController;
                if (overrideController == null)
                {
                    overrideController = new AnimatorOverrideController();
                    overrideController.runtimeAnimatorController = view.Animator.runtimeAnimatorController;
                }
                // Replaces the first clip of the base controller, keyed by its original name, so
                // the base controller needs at least one clip.
                overrideController[overrideController.clips[0].originalClip.name] = galaxyObjectGraphics.AnimationClip;
                view.Animator.runtimeAnimatorController = null;
                // Cleared before assigning, so the assignment is a real change even when the same
                // override controller instance is put back.
                view.Animator.runtimeAnimatorController = overrideController;
            }
            else
            {
                // Without a clip the animator is disabled and the sprite stays still.
                view.Animator.enabled = false;
            }
        }

        public void DisableGraphics(GalaxyObject view)
        {
            // Only the sprite is cleared; the renderer's GameObject stays active.
            view.SpriteRenderer.sprite = null;
        }

        public void HideNameAndLevel(GalaxyObject view)
        {
            view.NameText.gameObject.SetActive(false);
            view.LevelText.gameObject.SetActive(false);
        }

        public void ActivateOverriddenIndicatorGraphics(GalaxyObject view, Color indicatorColor)
        {
            // Override static indicator graphics with animated one.
            ActivateOverriddenIndicatorGraphics(view, indicatorColor, IndicatorGraphicsPrefab);
        }

        public void ActivateOverriddenIndicatorGraphics(GalaxyObject view, Color indicatorColor, GameObject indicatorPrefab)
        {
            // A null prefab shows the static sprite indicator instead.
            if (indicatorPrefab != null)
            {
                view.IndicatorGraphics.GetComponent<SpriteRenderer>().enabled = false;

                if (view.OverriddenIndicatorGraphics != null)
                {
                    // Matching is by substring: an existing instance whose name contains the
                    // prefab name counts as the same and is kept, and the new color is not applied
                    // to it.
                    if (!view.OverriddenIndicatorGraphics.name.Contains(indicatorPrefab.name))
                    {
                        RemoveOverriddenIndicator(view);
                    }
                    else
                    {
                        return;
                    }
                }

                view.IndicatorGraphics.GetComponent<SpriteRenderer>().enabled = false;

                var spawnedPrefab = SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Spawn(indicatorPrefab);
                // NGUITools.SetChildLayer moves the spawned hierarchy onto the world-space UI
                // layer.
                NGUITools.SetChildLayer(spawnedPrefab.transform, UiWorldSpaceLayer);

                spawnedPrefab.transform.SetParent(view.IndicatorGraphics.transform, false);
                spawnedPrefab.transform.localPosition = Vector3.zero;
                // Rotated 90 degrees about X under the indicator transform.
                spawnedPrefab.transform.localRotation = Quaternion.Euler(90, 0, 0);
                view.OverriddenIndicatorGraphics = spawnedPrefab;

                // Set indicator color.
                var meshRenderer = spawnedPrefab.GetComponentInChildren<MeshRenderer>();
                // The first MeshRenderer on the prefab or its children is used; reading material
                // gives this renderer its own material copy.
                meshRenderer.material.color = indicatorColor;

                // Change sorting layer so that it becomes visible.
                meshRenderer.sortingLayerName = "UI2";
                // Sorting layer "UI2" with order 100.
                meshRenderer.sortingOrder = 100;
            }
            else
            {
                view.IndicatorGraphics.GetComponent<SpriteRenderer>().enabled = true;
            }
        }

        public void DeactivateOverriddenIndicatorGraphics(GalaxyObject view)
        {
            RemoveOverriddenIndicator(view);
        }

        public void RemoveOverriddenIndicator(GalaxyObject view)
        {
            // The reference is cleared first, then children of IndicatorGraphics are walked by
            // index and recycled, not only the one that was referenced.
            view.OverriddenIndicatorGraphics = null;

            if (view.IndicatorGraphics.transform.childCount > 0)
            {
                for (int index = 0; index < view.IndicatorGraphics.transform.childCount; index++)
                {
                    var overridenIndicatorGraphics = view.IndicatorGraphics.transform.GetChild(index);
                    SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Recycle(overridenIndicatorGraphics);
                }
            }
        }

        protected void SpawnOverridenGraphics(GalaxyObject view, GameObject graphicsPrefab)
        {
            // Runs as a coroutine on this shape, so this shape's GameObject must be active; with
            // no yield that waits, the body finishes within the StartCoroutine call.
            StartCoroutine(SpawnOverridenGraphicsCoroutine(view, graphicsPrefab));
        }

        IEnumerator SpawnOverridenGraphicsCoroutine(GalaxyObject view, GameObject graphicsPrefab)
        {
            // Early exit if same graphics prefab.
            if (view.OverriddenGraphics != null && graphicsPrefab != null && view.OverriddenGraphics.name.Contains(graphicsPrefab.name))
            {
                // Reusing the same prefab still hides the base sprite, which SetGraphics had just
                // re-enabled.
                view.SpriteRenderer.gameObject.SetActive(false);
                var existingBuildingProperties = view.OverriddenGraphics.GetComponent<MapSubBuildingProperties>();
                if (existingBuildingProperties != null)
                {
                    view.BuildingProperties.SetSubBuildingProperties(existingBuildingProperties);
                    // Re-applied because SetGraphics reset the building properties before calling
                    // here.
                    view.BuildingProperties.SetGraphics(view.Data.Level);
                }
                yield break;
            }

            // A different prefab replaces the old one, which goes back to the pool.
            RemoveOverriddenGraphics(view);

            // Disable original graphics.
            view.SpriteRenderer.gameObject.SetActive(false);

            // A null prefab leaves the base sprite hidden with nothing shown in its place.
            if (graphicsPrefab != null)
            {
                var spawnedPrefab = SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Spawn(graphicsPrefab);
                spawnedPrefab.transform.SetParent(view.Graphics.transform, false);
                spawnedPrefab.transform.localPosition = Vector3.zero;

                view.OverriddenGraphics = spawnedPrefab;

                var spawnedPrefabBuildingProperties = spawnedPrefab.GetComponent<MapSubBuildingProperties>();
                if (spawnedPrefabBuildingProperties != null)
                {
                    view.BuildingProperties.SetSubBuildingProperties(spawnedPrefabBuildingProperties);
                    // Prefabs carrying MapSubBuildingProperties get their level-specific graphics
                    // set for the view's current level.
                    view.BuildingProperties.SetGraphics(view.Data.Level);
                }
            }
        }
        
        protected Dictionary<int, T> FillUpGraphicsByLevelTable<T>(T[] graphicsSource)
            where T : GalaxyObjectGraphics
        {
            // Keys each entry by its Level; two entries with the same level make ToDictionary
            // throw.
            return graphicsSource.ToDictionary(graphics => graphics.Level);
        }

        protected Dictionary<int, Dictionary<int, GalaxyObjectGraphics>> FillTypeGraphicsTable<T>(
            TypeGraphics<T>[] graphics) where T : IConvertible
        {
            // Null input gives a null table rather than an empty one.
            if (graphics == null) return null;

            var typeGraphicsTable = new Dictionary<int, Dictionary<int, GalaxyObjectGraphics>>();

            foreach (var typeGraphics in graphics)
            {
                var allSubTypeGraphics = typeGraphics.Graphics;
                var subTypeGraphicRanks = FillUpGraphicsByLevelTable(allSubTypeGraphics);
                    
                // Outer key is the subtype converted with Convert.ToInt32, inner key the level.
                // Example: SubType 2 with entries for levels 1 and 3 gives table[2][1] and
                // table[2][3]. A repeated subtype makes Add throw.
                typeGraphicsTable.Add(Convert.ToInt32(typeGraphics.SubType), subTypeGraphicRanks);
            }

            return typeGraphicsTable;
        }

        [Serializable]
        public class GalaxyObjectGraphics
        {
            public int Level;
            public Vector3 GraphicsOffset;
            public Texture2D TintSprite;
            public Sprite StaticSprite;
            public AnimationClip AnimationClip;
            public float SizeScale;
            public bool OverrideGraphics;
            public GameObject GraphicsPrefab;
            public bool OverrideInfoContainerOffset;
            public Vector2 InfoContainerOffset;
            public bool OverrideIndicatorOffset;
            public Vector2 IndicatorOffset;
            public bool OverrideSpriteSortingOrder;
            public int SpriteSortingOrder;
        }

        [Serializable]
        public class TypeGraphics<T> where T : IConvertible
        {
            public T SubType;
            public GalaxyObjectGraphics[] Graphics;
        }

        [Serializable]
        public class MapTargetTypeColorDefinition
        {
            public Color Color;
            public MapTargetType TargetType;
        }
    }
}
