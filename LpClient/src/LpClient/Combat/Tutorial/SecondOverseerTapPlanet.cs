/*
 * Last guided step of the second overseer attack. It targets the first campaign planet building,
 * moves the camera and arrow to it, and waits until it is destroyed. It then shows the end UI as a
 * win with no units or resources and fires CampaignDialogueEndedEvent. No Sini message is set, and
 * there is no end delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Combat;
using Common.MathUtils.FixedPointMath;
using CommonData.TypeEnums;
using LpClient.Audio;
using LpClient.Combat.UI;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.Utility.Generic;
using UnityEngine;
using Array = System.Array;

namespace LpClient.Combat.Tutorial
{
    public class SecondOverseerTapPlanet : CombatTutorialStepBase
    {
        private Vector2 _arrowPosition;
        private CombatBuilding _target;
        
        protected override float StepEndDelay => 0f;
        public override SoundName TutorialSiniVoice => SoundName.SiniVoice_Neutral;
        public override Common.Enum.SiniHelp TutorialMessage => Common.Enum.SiniHelp.None;

        public override Vector2? CameraPosition => _arrowPosition;
        public override Vector2? TutorialArrowPosition => _arrowPosition;

        /// <summary>
        /// The first building of type CampaignPlanet is used, and the arrow goes at its center plus
        /// half its size. If none is found, _target stays null and _arrowPosition keeps its default
        /// value.
        /// </summary>
        public override void InitializeStep()
        {
            var buildings = CombatBuildingManager.GetBuildingsOfType(BuildingType.CampaignPlanet);
            if (buildings != null && buildings.Length > 0)
            {
                _target = buildings[0];
                var building = _target.BuildingModel;
                var convertedPosition = building.CenterPosition.ToVector2();
                _arrowPosition = convertedPosition + building.Size.ToVector2() / 2;
            }
            else
            {
                // Should never happent however 
            }
        }
        
        protected override IEnumerator DoStepInternal()
        {
            // Completes only when a building with the target's Id is destroyed; a tap on the
            // planet just removes the arrow.
            yield return StartCoroutine(WaitTillTargetIsDestroyed(_target));
            
            // Passes true with an empty unit array and a new, empty resource group to the end UI.
            SingletonMonoBehaviourSimple<CombatUiManager>.Instance
                .ShowEndUi(true, new CommonData.EntityCommons.UnitCommon[] {}, new CommonData.EntityCommons.ResourceGroupCommon());
            Events.Fire(new CampaignDialogueEndedEvent());
        }
    }
}
