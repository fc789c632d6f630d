/*
 * Single scene-wide holder for the floating and selection effect settings read by FloatingEffect
 * and BuildingSelectedEffect.
 */
using LpClient.Utility.Generic;

namespace LpClient.BuildingSystem.Building.BuildingComponents
{
    public class EffectController : SingletonMonobehaviourAwake<EffectController>
    {
        public FloatingEffectConstant FloatingEffectConstant;
        public BuildingSelectedEffectConstant SelectedEffectConstant;
    }
}
