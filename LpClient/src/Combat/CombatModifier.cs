/*
 * Base class for battle modifiers. It holds the modifier's model, the army and building managers
 * and a view, and it routes its initial action and use to the view. Any exception the view throws
 * is logged and does not escape. Subclasses override Use, call the base first so IsUsed is set and
 * the view plays its part, then apply their own effect and set IsDone.
 */
using CommonData.TypeEnums;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class CombatModifier
    {
        #region Fields

        protected ModifierModel ModifierProperties;
        protected ArmyActionsManager ArmyActionsManager;

        private readonly ICombatModifierView _view;
        protected CombatBuildingManager CombatBuildingManager;
        #endregion

        #region Constructors

        public CombatModifier( ICombatModifierView view, ModifierModel properties, ArmyActionsManager armyActionsManager, CombatBuildingManager combatBuildingManager )
        {
            _view = view;
            ModifierProperties = properties;
            ArmyActionsManager = armyActionsManager;
            CombatBuildingManager = combatBuildingManager;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The type is read from the view, not from ModifierProperties.
        /// </summary>
        public CombatModifierType ModifierType { get { return _view.CombatModifierType; }}
        public bool IsUsed { get; protected set; }
        public bool IsDone { get; protected set; }

        #endregion

        #region Methods

        public virtual void OnUpdate( FInt deltaTime ) {}

        public virtual void InitialAction()
        {
            CombatLog.Debug( "On modifier intial action" );

            try
            {
                _view.InitialAction();
            }
            catch( System.Exception e )
            {
                CombatLog.Error( e );
            }
        }

        public virtual void Use( FVector position )
        {
            // This is set before the view call, so the modifier counts as used even when the view
            // throws.
            IsUsed = true;

            try
            {
                _view.Use( position, ModifierProperties );
            }
            catch( System.Exception e )
            {
                CombatLog.Error( e );
            }
        }
        #endregion
    }
}
