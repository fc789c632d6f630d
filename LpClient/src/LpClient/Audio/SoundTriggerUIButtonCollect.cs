/*
 * Plays a resource-collect sound when this UI button is clicked, choosing the sound from the
 * building that the sibling UIBuildingFollowing component tracks. The component is fetched once in
 * Awake, but its target is read again on every click, so retargeting the follower changes the
 * sound without caching it again.
 */
using LpClient.BuildingSystem.Building;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Utility.Generic;
using UnityEngine;
using LpClient;

namespace LpClient.Audio
{
    public class SoundTriggerUIButtonCollect : MonoBehaviour
    {
        /// <summary>
        /// Stays null when the object has no UIBuildingFollowing, which makes every click do
        /// nothing.
        /// </summary>
        private UIBuildingFollowing _buildingFollowing;

        void Awake()
        {
            _buildingFollowing = GetComponent<UIBuildingFollowing>();
        }

        /// <summary>
        /// Plays the collect sound that matches the resource type of the followed building; other
        /// types stay silent.
        /// </summary>
        void OnClick()
        {
            // The target is checked on each click because it can be null even when the follower
            // exists.
            if (_buildingFollowing != null && _buildingFollowing.targetBuilding != null)
            {
                // Assumes the target has BuildingProperties; without it the switch below throws.
                var buildingPropertys = _buildingFollowing.targetBuilding.GetComponent<BuildingProperties>();

                switch (buildingPropertys.Type)
                {
                    case CommonData.TypeEnums.BuildingType.CreditCollector:
                        SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.CollectCredit);
                        break;

                    case CommonData.TypeEnums.BuildingType.PlasticCollector:
                        SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.CollectPlastic);
                        break;

                    case CommonData.TypeEnums.BuildingType.AlloyCollector:
                        SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.CollectAlloy);
                        break;
                    case CommonData.TypeEnums.BuildingType.ExoCollector:
                        SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.CollectExo);
                        break;
                }
            }
        }
    }
}
