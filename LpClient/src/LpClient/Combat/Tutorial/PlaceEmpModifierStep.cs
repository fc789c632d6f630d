/*
 * Tutorial step that points the camera and an arrow at the first power building. It waits until an
 * EMP modifier is placed within range of a power building, then restores normal modifier selection
 * and simulation. After that it waits for any power building to be destroyed.
 */
using Combat;
using Common;
using Common.Constants;
using Common.Constants.CombatModifiers;
using Common.MathUtils.FixedPointMath;
using CommonData.TypeEnums;
using LpClient.Audio;
using LpClient.Utility.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;

namespace LpClient.Combat.Tutorial
{
    public class PlaceEmpModifierStep : CombatTutorialStepBase
    {
        protected override float StepEndDelay => 0.8f;
        public override SoundName TutorialSiniVoice => SoundName.SiniVoice_Neutral;
        public override Common.Enum.SiniHelp TutorialMessage => Common.Enum.SiniHelp.TutorialPlaceEmp;
        private Vector2 _targetPosition;
        public override Vector2? TutorialArrowPosition => _targetPosition;
        public override Vector2? CameraPosition => _targetPosition;

        /// <summary>
        /// First() throws if no power building exists. The target is the center plus half the size;
        /// for example, a center of (10, 10) and a size of (4, 4) give (12, 12).
        /// </summary>
        public override void InitializeStep()
        {
            var powerBuilding = CombatBuildingManager.GetBuildingsOfType(BuildingType.Power).First();
            var building = powerBuilding.BuildingModel;
            var convertedPosition = building.CenterPosition.Convert();

            _targetPosition = convertedPosition + building.Size.Convert()/2;
        }

        protected override IEnumerator DoStepInternal()
        {
            Simulator.GetOnlyInputs = true;
            var modifierPlaced = false;
            ModifierManager.OnModifierPlaced += (pos) =>
            {
                var buildings = CombatBuildingManager.GetBuildingsOfType(BuildingType.Power);
                var modifierConst = Conf.Instance.CombatModifierConstants
                    .First(c => c.Type == CombatModifierType.EMP);

                // The position is compared with each power building's center using the EMP
                // constant's Radius entry at index 1. Placements outside that range are ignored,
                // and the loop keeps waiting; an in-range one is placed here.
                if (buildings.Any(t => FVector.Distance(t.BuildingModel.CenterPosition, pos) <=
                                     new FInt(modifierConst.Radius[1])))
                {
                    modifierPlaced = true;
                    ModifierManager.PlaceModifier(pos);
                }
            };

            while (!modifierPlaced)
            {
                yield return null;
            }

            ModifierManager.SelectingDisabled = false;
            ModifierManager.TutorialMode = false;
            Simulator.GetOnlyInputs = false;

            DestroyArrow();

            var isDone = false;
            // Any power building being destroyed ends the step, not only the one the arrow marked.
            CombatBuildingManager.OnBuildingDestroyed += (type, building) =>
            {
                if (type == BuildingType.Power)
                {
                    isDone = true;
                }
            };

            while (!isDone)
            {
                yield return null;
            }
        }
    }
}
