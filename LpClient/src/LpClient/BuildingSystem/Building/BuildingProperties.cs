/*
 * Holds the view side of a single building: server data in BuildingCommon, constant data looked up
 * by Type, and a health model built from both. Awake caches child objects. Start sizes the
 * graphics, the colliders and the range markers from the constants and tints the level graphics
 * with the own player's colour. Assigning BuildingCommon picks the level graphic, switches
 * per-type objects on or off depending on the current game state, refreshes construction and
 * upgrade displays, and then raises OnInitializedWithServerData. The DisplayState overloads feed
 * server health or heal data in. The health model is built on the first call, after ResetHealth,
 * or when initializing. After that, health is applied only when the reported damage changes.
 */
using System;
using Common;
using Common.Constants;
using UnityEngine;
using LpClient.BuildingSystem.Building.BuildingComponents;
using LpClient.Combat;
using LpClient.Combat.Buildings;
using LpClient.Combat.DeploymentCircle;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Utility;
using Common.MathUtils.FixedPointMath;
using LpClient.Utility.UnityDataClasses;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace LpClient.BuildingSystem.Building
{
    public class BuildingProperties : MonoBehaviour, IBuildingProperties
    {

        /// <summary>
        /// Starts with an empty handler so it can be invoked without a null check.
        /// </summary>
        public event Action OnInitializedWithServerData = () => { };

        /// <summary>
        /// Level starts at 0 so that MaxHealth and the level lookups work before server data
        /// arrives.
        /// </summary>
        private BuildingCommon _buildingCommon = new BuildingCommon() { Level = 0, IsUpgrading = false };

        private BuildingComponent _buildingComponent;
        private global::Combat.BuildingHealth _health;

        private BuildingHealthComponent _healthComponent;

        private global::Combat.BuildingHealthStateController _healthStateController;
        private BuildingHealthStateData _healthState;

        /// <summary>
        /// The damage value from the last applied health state, used to skip repeated server states
        /// that carry no new damage.
        /// </summary>
        private int _lastDamage;
        private Collider2D _selectDetectCollider;

        private BuildingUpgradableStatus _upgradableStatus;

        private BuildingBorder _borderGraphic;

        //-------------------------------------------------
        // SubComponents
        //-------------------------------------------------
        [Header("SubComponents")]
        public Transform BuildingGraphic;

        //-------------------------------------------------
        // Editor Only Features
        //-------------------------------------------------
        [Header("Editor Only")]
        // This is used in editor only. This will not be updated at runtime
		public int EditorLevel;

        /// <summary>
        /// One graphic per level, indexed by level. A null array makes UpdateBuildingProperties
        /// throw, and every entry is tinted by UpdateColorSet.
        /// </summary>
        public Transform[] LevelGraphics;

        /// <summary>
        /// Sized 0.1 smaller than the building in UpdateViewFromConstant.
        /// </summary>
        public Collider2D OverlapDetectCollider;

        //-------------------------------------------------
        // Building Upgrade Graphic Overrides
        //-------------------------------------------------
        public Transform RangeVisualGraphic;
        public Transform ShieldVisualGraphic;
        /// <summary>
        /// Selects the constant data and the per-type setup, and is copied into the default
        /// BuildingCommon in Awake.
        /// </summary>
        public BuildingType Type;

        public Transform ConstructionGraphic
        {
            get;
            set;
        }

        public GameObject CurrentGraphics
        {
            get;
            set;
        }

        /// <summary>
        /// The setter refreshes graphics before raising the event, so listeners see the new level
        /// already applied.
        /// </summary>
        public BuildingCommon BuildingCommon
        {
            get
            {
                return _buildingCommon;
            }
            set
            {
                _buildingCommon = value;
                UpdateBuildingProperties();
                OnInitializedWithServerData();
            }
        }

        public BuildingConstant BuildingConstantData
        {
            get
            {
                // Looked up from the configuration on every access rather than cached.
                return Conf.Instance.GetBuildingConstant(Type);
            }
        }

        public int MaxHealth
        {
            get
            {
                // Falls back to 10 when the level has no entry. For example, with three MaxHealth
                // entries, level 3 returns 10.
                if (BuildingConstantData.MaxHealth.Length > _buildingCommon.Level)
                {
                    return BuildingConstantData.MaxHealth[(int)_buildingCommon.Level];

                }
                LogConfigError("max health");
                return 10;
            }
        }

        public int CurrentHealth
        {
            get
            {
                // Before any health state has been applied, the building reports full health.
                if (_health != null) return _health.CurrentHealth;
                return MaxHealth;
            }
        }

        public void ForceKill()
        {
            // Kills the building by applying damage equal to its remaining health. It does nothing
            // until a health model exists.
            if (_health != null)
                _health.AddExternalDamage(_health.CurrentHealth);
        }

        public Vector2 Size
        {
            get
            {
                return new Vector2(BuildingConstantData.SizeX, BuildingConstantData.SizeY);
            }
        }

        public Vector2 InnerSize
        {
            get
            {
                // A zero inner dimension falls back to the outer one. For example, InnerSizeX 0
                // with SizeX 4 gives an inner width of 4.
                return new Vector2((BuildingConstantData.InnerSizeX != 0) ? BuildingConstantData.InnerSizeX : BuildingConstantData.SizeX,
                                   (BuildingConstantData.InnerSizeY != 0) ? BuildingConstantData.InnerSizeY : BuildingConstantData.SizeY);
            }
        }

        public Vector2 CenterPosition
        {
            get
            {
                // Taken from the server data, not from the transform, so it can differ from where
                // the object currently sits.
                var posX = _buildingCommon.PositionX;
                var posY = _buildingCommon.PositionY;

                return new Vector2(posX, posY);
            }
        }

        public int CurrentFacing
        {
            get;set;
        }

        public BuildingHealthStateData HealthState
        {
            get { return _healthState; }
            private set { _healthState = value; }
        }

        public StationBuildingHealDataCommon HealData
        {
            get;
            set;
        }

        /// <summary>
        /// When false, every DisplayState overload ignores incoming health and heal data.
        /// </summary>
        public bool AllowUpdateStationState = true;

        /// <summary>
        /// Builds or updates the health model from a server health state. Initializing sets health
        /// without events and restores the destroyed flag. Otherwise it records the damage and sets
        /// health through the normal setter.
        /// </summary>
        private void SetHealthStateCommon(bool isInitializing, BuildingHealthStateData healthState)
        {
            // A full rebuild happens on the first state, after ResetHealth has cleared the
            // component, or whenever initializing is requested.
            if (_healthState == null || _healthComponent == null || isInitializing)
            {
                _healthComponent = GetComponent<BuildingHealthComponent>();
                _buildingComponent = GetComponent<BuildingComponent>();
                _health = new global::Combat.BuildingHealth(_healthComponent, new BuildingModel(BuildingCommon));
                _health.SetOriginalHealth(BuildingConstantData.MaxHealth[(int)BuildingCommon.Level]);

                // The building counts as an enemy when the currently selected galaxy object's
                // alliance differs from the own player's alliance.
                bool isEnemy = ClientCache.CurrentSelectedGalaxyObjectAllianceId != ClientCache.OwnPlayer.AllianceId;
                _healthStateController = new global::Combat.BuildingHealthStateController(_buildingComponent, _health, isEnemy);

                if (isInitializing)
                {
                    _health.SetCurrentHealthWithoutEvents(healthState.Health);
                    _healthStateController.Initialize(healthState.IsDestroyed);
                }
                else
                {
                    _lastDamage = healthState.Damage;
                    _health.SetHealth(healthState.Health);
                }
            }
            else if (_lastDamage != healthState.Damage)
            {
                _lastDamage = healthState.Damage;
                _health.SetHealth(healthState.Health);
            }
            _healthState = healthState;
        }

        public void AddExternalDamage(int damage)
        {
            // Requires that a DisplayState call has already built the health model.
            _health.AddExternalDamage(damage);
        }

        public void ResetHealth()
        {
            // Clearing both fields forces the next health state to rebuild the health model and
            // its state controller.
            _healthState = null;
            _healthComponent = null;
        }

        private void Awake()
        {
            // Keeps the default BuildingCommon's type in step with the prefab before server data
            // replaces it.
            _buildingCommon.Type = (byte) Type;
            _selectDetectCollider = GetComponent<BoxCollider2D>();
            // Expects a child named Border carrying a BuildingBorder.
            _borderGraphic = transform.FindChild("Border").GetComponent<BuildingBorder>();
            _upgradableStatus = GetComponent<BuildingUpgradableStatus>();
            // Used without a null check in UpdateViewFromConstant, so the child is expected to
            // exist.
            ConstructionGraphic = transform.FindChild("UnderContructionGraphic");
        }

        private void Start()
        {
            UpdateViewFromConstant();
        }

        private void UpdateViewFromConstant()
        {
            // The depth axis reuses SizeX.
            var buildingScale = new Vector3(BuildingConstantData.SizeX, BuildingConstantData.SizeY, BuildingConstantData.SizeX);

            // These three types keep their authored graphic scale and border.
            if (Type != BuildingType.ForeignStation && Type != BuildingType.StaticCorvetteWreck && Type != BuildingType.StaticBattlecruiserWreck)
            {
                BuildingGraphic.localScale = buildingScale;
                if (_borderGraphic != null) _borderGraphic.DisplaySize(buildingScale.x);
            }

            // An outpost's deployment circle is created at the building's current world position.
            if (Type == BuildingType.Outpost)
            {
                var deploymentCircleComponent = transform.GetComponentInChildren<DeploymentCircleComponent>();
                if (deploymentCircleComponent != null)
                {
                    var pos = new FVector(transform.position.x, transform.position.y);
                    var deploymentCircle = new global::Combat.OutpostDeploymentCircle(deploymentCircleComponent, pos);
                    deploymentCircle.Initialize();
                }
                if (_borderGraphic != null)
                {
                    var outpostBorderScale = new Vector3(BuildingConstantData.InnerSizeX, BuildingConstantData.InnerSizeY, BuildingConstantData.InnerSizeX);
                    _borderGraphic.DisplaySize(buildingScale.x);
                }
            }

            ConstructionGraphic.localScale = buildingScale;

            if (transform.GetComponentsInChildren<SelectedGraphicController>(true).Length > 0)
            {
                transform.GetComponentsInChildren<SelectedGraphicController>(true)[0].DisplaySize(BuildingConstantData.SizeX);
            }

            // The overlap collider shrinks by 0.1 and the select collider grows by 0.1. For
            // example, SizeX 4 gives overlap width 3.9 and select width 4.1, or circle radii 1.9
            // and 2.1. Buildings whose edges just touch therefore do not register as overlapping.
            if (OverlapDetectCollider is BoxCollider2D)
            {
                ((BoxCollider2D)OverlapDetectCollider).size = new Vector2(BuildingConstantData.SizeX - 0.1f, BuildingConstantData.SizeY - 0.1f);
            }
            else if (OverlapDetectCollider is CircleCollider2D)
            {
                ((CircleCollider2D)OverlapDetectCollider).radius = BuildingConstantData.SizeX / 2 - 0.1f;
            }

            if (_selectDetectCollider is BoxCollider2D)
            {
                ((BoxCollider2D)_selectDetectCollider).size = new Vector2(BuildingConstantData.SizeX + 0.1f, BuildingConstantData.SizeY + 0.1f);
            }
            else if (_selectDetectCollider is CircleCollider2D)
            {
                ((CircleCollider2D)_selectDetectCollider).radius = BuildingConstantData.SizeX / 2 + 0.1f;
            }

            // Uses level 1 until server data arrives, when UpdateBuildingProperties applies the
            // real level.
            UpdateRangeGraphic(1);
            UpdateShieldRangeGraphic(1);
            UpdateColorSet((ColorSet)ClientCache.OwnPlayer.Color);
        }

        private void UpdateRangeGraphic(int level)
        {
            if (RangeVisualGraphic != null)
            {
                float range = 0;
                if (BuildingConstantData.Range != null && BuildingConstantData.Range.Length > 0)
                {
                    // The level is clamped into the array. For example, level 5 with three ranges
                    // uses index 2. When Range gives 0, TriggerRange is tried the same way, and
                    // the scale is the diameter.
                    range = BuildingConstantData.Range[Mathf.Clamp(level, 0, BuildingConstantData.Range.Length - 1)];
                }
                
                if (range == 0 && BuildingConstantData.TriggerRange != null && BuildingConstantData.TriggerRange.Length > 0)
                { 
                    range = BuildingConstantData.TriggerRange[Mathf.Clamp(level, 0, BuildingConstantData.TriggerRange.Length - 1)];
                }

                RangeVisualGraphic.localScale = new Vector3(range * 2, range * 2, range * 2);
            }
        }

        private void UpdateShieldRangeGraphic(int level)
        {
            if (ShieldVisualGraphic != null)
            {
                // The shield size does not depend on level.
                float range = BuildingConstantData.ShieldRadius;
                ShieldVisualGraphic.localScale = new Vector3(range * 2, range * 2, range * 2);
            }
        }

        private void UpdateBuildingProperties()
        {
            if (BuildingCommon == null) throw new InvalidOperationException("Building was null");
            if (LevelGraphics == null) throw new InvalidOperationException("Level graphics were null");

            // The level is clamped to the available graphics. For example, level 4 with three
            // graphics shows index 2. An empty array clamps to 0, and SetBuildingGraphicLevel then
            // changes nothing.
            SetBuildingGraphicLevel(Mathf.Clamp(_buildingCommon.Level, 0, Mathf.Max(0, LevelGraphics.Length - 1)));

            switch (Type)
            {
                case BuildingType.ResearchLab:
                    var researchLabShield = transform.FindChild("Shield");
                    // The research lab's shield is hidden while in Build or View.
                    GameState.GameState[] researchLabStates = { GameState.GameState.Build, GameState.GameState.View };
                    SetStateInScene(researchLabShield, researchLabStates, false);
                    break;
                case BuildingType.LaserTower:
                    break;
                case BuildingType.Mine:
                    // A mine's graphic, circle collider and select collider are switched off in
                    // View or Attack.
                    GameState.GameState[] graphicStates = { GameState.GameState.View, GameState.GameState.Attack };

                    var mineGraphic = transform.FindChild("Graphic");
                    SetStateInScene(mineGraphic, graphicStates, false);
                    var mineCollider = GetComponent<CircleCollider2D>();
                    SetStateInScene(mineCollider, graphicStates, false);
                    var mineComponent = GetComponent<MineComponent>();
                    // A one-element GameState array holds the enum's default value, so these calls
                    // act only when the current state equals that value.
                    SetStateInScene(mineComponent, new GameState.GameState[1], false);
                    SetStateInScene(mineGraphic, new GameState.GameState[1], true);
                    var border = transform.FindChild("Border");
                    SetStateInScene(border, new GameState.GameState[1], true);
                    var selectCollider = GetComponent<BoxCollider2D>();
                    SetStateInScene(selectCollider, graphicStates, false);
                    break;
                case BuildingType.Outpost:
                    break;
            }

            UpdateRangeGraphic(_buildingCommon.Level);

            // Requires a BuildingConstruction component on the same object.
            GetComponent<BuildingConstruction>().InitializeConstrutionState();

            _upgradableStatus.DisplayUpgradable();
        }

        public void DisplayState(bool isInitializing, BuildingHealthStateCommon attackStateCommon)
        {
            if (AllowUpdateStationState)
            {
                // Wraps the state together with the current BuildingCommon before applying it.
                SetHealthStateCommon(isInitializing, new BuildingHealthStateData(attackStateCommon, BuildingCommon));
            }
        }

        public void DisplayState(StationBuildingHealDataCommon healData)
        {
            if (AllowUpdateStationState)
            {
                HealData = healData;
            }
        }

        public void DisplayState(bool isInitializing, EventBuildingDamageStateCommon healthStateCommon)
        {
            if (AllowUpdateStationState)
            {
                SetHealthStateCommon(isInitializing, new BuildingHealthStateData(healthStateCommon, BuildingCommon));
            }
        }

        public void UpdateColorSet(ColorSet color)
        {
            foreach (var graphics in LevelGraphics)
            {
                // Only level graphics with a colour mask are tinted. The colour set is looked up
                // again for each one.
                var spriteMask = graphics.GetComponent<SpriteColorFX.SpriteColorMasks3>();
                if (spriteMask != null)
                {
                    var colorSetConstant = Conf.Instance.GetColorSetConstant(color);
                    SetColorToMask(colorSetConstant, spriteMask);
                }
            }
        }

        private void SetColorToMask(ColorSetConstant constant, SpriteColorFX.SpriteColorMasks3 mask)
        {
            // The first three mask entries map to the red, green and blue channels. Strength is a
            // percentage, so 50 becomes 0.5.
            mask.colorMaskRed = GetColorFromMaskConstant(constant.Masks[0]);
            mask.strengthMaskRed = constant.Masks[0].Strength / 100f;
            mask.colorMaskGreen = GetColorFromMaskConstant(constant.Masks[1]);
            mask.strengthMaskGreen = constant.Masks[1].Strength / 100f;
            mask.colorMaskBlue = GetColorFromMaskConstant(constant.Masks[2]);
            mask.strengthMaskBlue = constant.Masks[2].Strength / 100f;
            mask.SetPixelOp(SpriteColorFX.SpriteColorHelper.PixelOp.Luminosity);
        }

        private Color GetColorFromMaskConstant(ColorMaskConstant constant)
        {
            // Converts 0–255 channel values to Unity's 0–1 range. For example, 255 becomes 1.0.
            return new Color(constant.Red / 255f, constant.Green / 255f, constant.Blue / 255f, constant.Alpha / 255f);
        }

        private void SetBuildingGraphicLevel(int level)
        {

            if (LevelGraphics.Length > 0 && level < LevelGraphics.Length)
            {
                var graphic = LevelGraphics[level];

                // All other level graphics are deactivated before the chosen one is activated, so
                // exactly one stays active.
                for (var i = 0; i < LevelGraphics.Length; i++)
                {
                    if (LevelGraphics[i] != graphic)
                        LevelGraphics[i].SetState(false);
                }

                graphic.SetState(true);
                CurrentGraphics = graphic.gameObject;
            }
        }

        private void SetStateInScene(UnityEngine.Object t, GameState.GameState[] gameStates, bool state)
        {
            bool inState = false;
            foreach (var gameState in gameStates)
            {
                // The state applies when the current game state matches any entry of the array.
                var currentState = GameStateManager.Instance.CurrentState();
                if (currentState == gameState)
                    inState = true;
            }
            // Only set when it's in scene specified
            if (inState)
                SetState(t, state);
        }

        private void SetState(UnityEngine.Object t, bool state)
        {
            if (t != null)
            {
                // Requires an exact Transform match. A Transform subclass is neither this nor a
                // Behaviour, so it is left unchanged.
                if (t.GetType() == typeof(Transform))
                {
                    ((Transform)t).gameObject.SetActive(state);
                }
                else if (t is Behaviour)
                {
                    ((Behaviour)t).enabled = state;
                }
            }
        }

        private void LogConfigError(string propertyName)
        {
        }
    }
}
