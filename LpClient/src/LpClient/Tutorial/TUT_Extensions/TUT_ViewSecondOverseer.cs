/*
 * Galaxy-object viewing step whose target coordinates are the bots' position stored in
 * MapSecondOverseerTargetTutorialModule on the tutorial manager.
 */
using CommonData;
using LpClient.GameEvents;
using LpClient.Tutorial.TutorialModules;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_ViewSecondOverseer : TUT_ViewGalaxyObject
    {
        protected override GalaxyPositionData TargetPositionData
        {
            get { return TutorialManager.GetComponent<MapSecondOverseerTargetTutorialModule>().BotsGalaxyPositionData; }
        }
    }
}
