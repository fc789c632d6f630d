/*
 * Tracks the combat modifiers a player has earned, from pickup to use. Destroying a collector or
 * the command center, or first capturing an outpost, starts a pickup timer. OnUpdate advances the
 * timers and turns expired ones into modifiers through ModifierFactory. A modifier is then
 * selected through HandleModifierSelected and used at a position through TrySetPositionForModifier
 * or PlaceModifier. Held modifiers plus pending timers are capped by CombatSettings.MaxModifiers.
 * Each pickup gets an increasing number so the view can match its pickup effect to the slot that
 * later appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.Logic;
using Common.MathUtils.FixedPointMath;
using Common.Utilities;
using CommonData.TypeEnums;

namespace Combat
{
    public class ModifierManager
    {
        /// <summary>
        /// Events start with empty handlers, so they can be raised without null checks.
        /// </summary>
        public event Action<FVector> OnModifierPlaced = a => { };

        public event Action OnModifierSelected = () => { };

        public event Action<CombatModifierType> OnModifierAdded = a => { };

        private readonly List<CombatModifier> _instantiatedModifiers = new List<CombatModifier>();
        private readonly List<Timer> _modifierPickUpTimers = new List<Timer>();
        /// <summary>
        /// Counts every pickup ever started and is never decremented; it serves as the pickup's
        /// number for the view.
        /// </summary>
        private int _acquiredModifiersCount;
        private CombatModifier _selectedModifier;
        private readonly IModifierManagerView _view;
        private readonly ModifierFactory _modifierFactory;
        private readonly CombatBuildingManager _combatBuildingManager;
        private readonly IRandomGenerator _randomGenerator;
        private readonly FInt _modifierPickUpTime;
        /// <summary>
        /// Stays null until Initialize receives a non-null array, which means no types are
        /// excluded.
        /// </summary>
        private CombatModifierType[] _lockedModifiers;

        public ModifierManager(IModifierManagerView view, CombatBuildingManager combatBuildingManager,
            OutpostManager outpostManager, ModifierFactory modifierFactory, IRandomGenerator randomGenerator)
        {
            _view = view;
            _combatBuildingManager = combatBuildingManager;
            combatBuildingManager.OnBuildingDestroyed += HandleBuildingDestroyed;
            _modifierFactory = modifierFactory;
            outpostManager.OnOutpostInitiallyCaptued += b => TryAddingModifier(b);
            _randomGenerator = randomGenerator;
            _modifierPickUpTime = new FInt(Conf.Instance.CombatConstant.ModifierPickUpTime);
        }

        public int InstantiatedModifiersCount
        {
            get
            {
                return _instantiatedModifiers.Count;
            }
        } 

        public CombatModifierType SelectedModifierType
        {
            get
            {
                // Valid only while a modifier is selected; with none selected this dereferences
                // null.
                return _selectedModifier.ModifierType;
            }
        } 

        public bool TutorialMode { get; set; }

        public bool SelectingDisabled { get; set; }

        public void Initialize(CombatModifierType[] lockedModifiers)
        {
            // A null argument leaves any earlier locked list in place instead of clearing it.
            if (lockedModifiers != null)
            {
                _lockedModifiers = lockedModifiers;
            }
            _view.Initialize();
        }

        public bool TrySetPositionForModifier(FVector position)
        {
            if (_selectedModifier == null)
            {
                CombatLog.Debug("Modifier wasn't selected");
                return false;
            }
            CombatLog.Debug("OnModifierPlaced");
            OnModifierPlaced(position);
            // In tutorial mode, listeners hear about the placement but the modifier is not used;
            // it stays selected so PlaceModifier can be called later.
            if (TutorialMode)
                return true;
            CombatLog.Debug("Placing modifier");
            PlaceModifier(position);
            return true;
        }

        public void PlaceModifier(FVector position)
        {
            _selectedModifier.Use(position);
            // DisableModifier reads _selectedModifier, so Use must run first while it is still
            // set.
            DisableModifier();
        }


        private void HandleBuildingDestroyed(BuildingType type, CombatBuilding building)
        {
            if (BuildingHelpers.IsCollector(type) || type == BuildingType.CommandCenter)
            {
                CombatLog.Debug("Trying to add modifier");
                TryAddingModifier(building);
            }
        }

        /// <summary>
        /// Rejected requests also stop the collector emphasis effects, which signals that no more
        /// can fit. An explicit modifierType skips the random choice, and a null building places
        /// the pickup effect at the zero vector.
        /// </summary>
        public void TryAddingModifier(CombatBuilding building = null, CombatModifierType? modifierType = null)
        {
            if (CheckIfCanAddModifier())
            {
                // This raw config value goes only to the view's effect; the timer itself is
                // compared against _modifierPickUpTime in OnUpdate.
                var time = Conf.Instance.CombatConstant.ModifierPickUpTime;
                if (modifierType == null)
                {
                    modifierType = SolveModifierType();
                }
                _modifierPickUpTimers.Add(new Timer(new FInt(0), modifierType.Value, _acquiredModifiersCount));
                CombatLog.Debug("Adding pickup timer for " + modifierType.Value);
                FVector position = building != null ? building.BuildingModel.CenterPosition : new FVector();
                _view.InstantiatePickupEffect(modifierType.Value,position, time, _acquiredModifiersCount);
                _acquiredModifiersCount++;
            }
            else
            {
                CombatLog.Debug("Could not fit anymore modifiers");
                _combatBuildingManager.StopCollectorEmphasisEffects();
            }
        }

        public void OnUpdate(FInt deltaTime)
        {
            // Iterating backwards keeps indexes valid across RemoveAt. A modifier found done is
            // removed without another update.
            for (int i = _instantiatedModifiers.Count - 1; i >= 0; i--)
            {
                var modifier = _instantiatedModifiers[i];
                if (modifier.IsDone)
                {
                    _instantiatedModifiers.RemoveAt(i);
                }
                else
                {
                    modifier.OnUpdate(deltaTime);
                }
            }

            // Every timer starts at zero and gets the same delta, so older timers always expire
            // first. The expired ones are therefore the first removeIndex entries, and removing
            // index zero that many times drops exactly those. For example, with timers at 2.9, 1.0
            // and a limit of 3, a delta of 0.2 expires only the first timer, and one RemoveAt(0)
            // follows.
            if (_modifierPickUpTimers.Count > 0)
            {
                int removeIndex = 0;
                for (var i = 0; i < _modifierPickUpTimers.Count; i++)
                {
                    _modifierPickUpTimers[i].Time += deltaTime;
                    if (_modifierPickUpTimers[i].Time >= _modifierPickUpTime)
                    {
                        AddModifier(_modifierPickUpTimers[i].ModifierType, _modifierPickUpTimers[i].ModifierNumber);
                        removeIndex++;
                    }
                }
                for (var i = 0; i < removeIndex; i++)
                {
                    _modifierPickUpTimers.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Acts as a toggle. Choosing the type already selected only deselects it, and choosing a
        /// different type swaps the selection.
        /// </summary>
        public void HandleModifierSelected(CombatModifierType type)
        {
            CombatModifierType? previousModifierType = null;
            if (_selectedModifier != null)
            {
                CombatLog.Debug("Deselecting modifier");
                previousModifierType = _selectedModifier.ModifierType;
                DeselectModifier();
            }
            if (previousModifierType == null || previousModifierType != type)
            {
                CombatLog.Debug("Selecting modifier");
                SelectModifier(type);
            }
        }

        /// <summary>
        /// The first held modifier of that type is taken. A type that is not held logs an error and
        /// leaves nothing selected.
        /// </summary>
        private void SelectModifier(CombatModifierType type)
        {
            if (!SelectingDisabled)
            {
                _selectedModifier = _instantiatedModifiers.FirstOrDefault(m => m.ModifierType == type);
                if (_selectedModifier != null)
                {
                    CombatLog.Debug("Doing modifier initial action");
                    _selectedModifier.InitialAction();
                    _view.SelectModifier(type);
                    OnModifierSelected();
                    // OverCharge and BattleRadar are used at once at the zero vector, without
                    // waiting for a position from TrySetPositionForModifier.
                    if (type == CombatModifierType.OverCharge)
                    {
                        OnModifierPlaced(FVector.zero);
                        PlaceModifier(FVector.zero);
                    }
                    else if (type == CombatModifierType.BattleRadar)
                    {
                        OnModifierPlaced(FVector.zero);
                        PlaceModifier(FVector.zero);
                    }
                }
                else
                {
                    CombatLog.Error(type + " was not instantiated");
                }
            }
        }

        public void DeselectModifier()
        {
            if (!SelectingDisabled)
            {
                _view.DeselectModifier();
                _selectedModifier = null;
            }
        }

        /// <summary>
        /// A modifier that is not yet done stays in the list, and OnUpdate keeps updating it until
        /// it reports done and is removed there.
        /// </summary>
        public void DisableModifier()
        {
            _view.DisableModifier(_selectedModifier.ModifierType);
            if (_selectedModifier.IsDone)
                _instantiatedModifiers.Remove(_selectedModifier);
            _selectedModifier = null;
        }

        private bool CheckIfCanAddModifier()
        {
            // Pending pickups count against the cap. For example, if the limit were 3, two held
            // modifiers and one running timer would block another pickup.
            if (_instantiatedModifiers.Count + _modifierPickUpTimers.Count < CombatSettings.MaxModifiers)
                return true;
            return false;
        }

        private void AddModifier(CombatModifierType modifierType, int modifierNumber)
        {
            var view = _view.CreateCombatModifierView(modifierType);
            var modifier = _modifierFactory.Create(view, modifierType);
            _instantiatedModifiers.Add(modifier);
            _view.AddModifier(modifierType, modifierNumber);
            OnModifierAdded(modifierType);
        }

        /// <summary>
        /// Tutorial mode always yields Emp. Otherwise, the inner loop redraws until the type is
        /// neither held nor pending, and the outer loop redraws again if that type is locked.
        /// </summary>
        private CombatModifierType SolveModifierType()
        {
            if(TutorialMode)
                return CombatModifierType.Emp;
            CombatModifierType type;
            do
            {
                do
                {
                    var modifierTypesLength = Enum.GetValues(typeof(CombatModifierType)).Length;
                    // Draws from zero up to the number of enum values, then casts the index
                    // straight to the enum.
                    var modifierId = _randomGenerator.GetNext(0, modifierTypesLength);
                    type = (CombatModifierType) modifierId;
                }
                while (_instantiatedModifiers.Any(m => m.ModifierType == type)
                       || _modifierPickUpTimers.Any(m => m.ModifierType == type));
            } 
            while (_lockedModifiers != null && _lockedModifiers.Contains(type));
            

            return type;
        }

        /// <summary>
        /// One pending pickup: time accumulated since it started, the type it will grant, and the
        /// pickup number handed back to the view in AddModifier.
        /// </summary>
        internal class Timer
        {
            public Timer(FInt time, CombatModifierType modifierType, int modifierNumber)
            {
                Time = time;
                ModifierType = modifierType;
                ModifierNumber = modifierNumber;
            }

            public FInt Time { get; set; }

            public CombatModifierType ModifierType { get; set; }

            public int ModifierNumber { get; set; }
        }
    }
}
