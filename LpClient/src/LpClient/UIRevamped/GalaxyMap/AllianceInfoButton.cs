/*
 * Galaxy-map button that opens alliance information. For a player in an alliance, it asks the
 * alliance-station shape to show the own alliance object; otherwise it spawns a find-alliance
 * window from a prefab.
 */
using LpClient.UIRevamped.AllianceInfo;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GameEvents;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped.GalaxyMap
{
    public class AllianceInfoButton : MonoBehaviour
    {
        public GameObject FindAllianceDisplayerPrefab;
        public GameObject ButtonWrapper;

        private bool PlayerCanJoinAlliance
        {
            get { return ClientCache.OwnBuildingManager.CanJoinAlliance; }
        }

        private void OnEnable()
        {
            // Re-evaluated on each enable, so the button appears only while the building manager
            // allows joining an alliance.
            ButtonWrapper.SetActive(PlayerCanJoinAlliance);
        }

        public void DisplayAllianceInfo()
        {
            if (ClientCache.IsInAlliance)
            {
                AllianceStationShape allianceStationShape = SingletonMonoBehaviourSimple<GalaxyObjectShapeShifter>.Instance.GetShapeShifter(GalaxyObjectType.AllianceStation) as AllianceStationShape;
                // If the shape shifter returns no AllianceStationShape, nothing is shown.
                if(allianceStationShape != null)
                {
                    allianceStationShape.DisplayAllianceInfo(null, MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceObject);
                }
            }
            else
            {
                FindAllianceDisplayer findAllianceDisplayer = SingletonMonoBehaviourSimple<UiSpawner.UiSpawner>.Instance.SpawnUiPrefab(FindAllianceDisplayerPrefab, true).GetComponent<FindAllianceDisplayer>();
                findAllianceDisplayer.Display();
            }
        }
    }
}
