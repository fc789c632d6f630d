/*
 * First corruptor sequence. With building placement and selection blocked, one corruptor is
 * spawned per CorruptorSettings entry. All corruptors then move together along their curves for
 * Duration seconds, and any building they pass within range is turned into captured ruins, once
 * each. MoveCorruptors keeps its list of wrecked buildings on this instance, so a later step
 * calling it through this object skips buildings already destroyed here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommonData.EntityCommons;
using LpClient.BuildingSystem.Building;
using LpClient.Combat.Buildings;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    [Serializable]
    public class CorruptorSettings
    {
        public Vector3 StartPosition;
        public Vector3 TargetPosition;
        public AnimationCurve Curve;
    }

    public class CorruptorsApproachingPartOneStep : TutorialConstraintStep
    {
        public GameObject Corruptor;
        public float Duration;
        public CorruptorSettings[] CorruptorsSettings;
        public TutorialTrashManager TutorialTrashManager;

        private readonly List<BuildingCommon> _destroyedBuildings = new List<BuildingCommon>();

        public GameObject[] Corruptors { get; private set; } 

        protected override void OnEnable()
        {
            base.OnEnable();
            // Both permissions are restored in OnDisable.
            ToggleBuildingPlacementPermission(false);
            ToggleBuildingSelectionPermission(false);
            StartCoroutine(DoStep());
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            ToggleBuildingPlacementPermission(true);
            ToggleBuildingSelectionPermission(true);
        }

        private IEnumerator DoStep()
        {
            var corruptors = new List<GameObject>();
            foreach (var setting in CorruptorsSettings)
            {
                var corruptor = Instantiate(Corruptor, setting.StartPosition, Quaternion.identity) as GameObject;
                // Faces the origin, then rolls 90 or 270 degrees about the local z axis depending
                // on which side of x = 0 the corruptor starts.
                corruptor.transform.LookAt(Vector3.zero);
                if (corruptor.transform.position.x > 0f )
                {
                    corruptor.transform.Rotate(Vector3.forward, 90f);
                }
                else
                {
                    corruptor.transform.Rotate(Vector3.forward, 270f);
                }

                corruptor.transform.localPosition = new Vector3(1f, 1f, 1f);
                corruptors.Add(corruptor);
                TutorialTrashManager.AddForLaterCleaning(corruptor);
            }

            yield return StartCoroutine(MoveCorruptors(corruptors.ToArray(), CorruptorsSettings, Duration));

            // Assigned only after the move ends, so readers see no corruptors until then.
            Corruptors = corruptors.ToArray();
            GoToNextStep();
        }

        public IEnumerator MoveCorruptors(GameObject[] corruptor, CorruptorSettings[] settingss, float duration)
        {
            var buildings = BuildingManager.instance.BuildingVisualMap;
            float time = 0;
            // A Duration of 0 or less skips the loop entirely, so nothing moves.
            while (time < duration)
            {
                time += Time.deltaTime;

                for (int i = 0; i < settingss.Length; i++)
                {
                    var setting = settingss[i];
                    // The curve is read at normalised time: with a duration of 4, after 1 second
                    // it is evaluated at 0.25.
                    var process = setting.Curve.Evaluate(time/ duration);
                    // Corruptor i follows setting i, so the corruptor array must be at least as
                    // long as the settings array.
                    corruptor[i].transform.position = Vector3.Lerp(setting.StartPosition, setting.TargetPosition, process);

                    foreach (var building in buildings)
                    {
                        // Skips dens, event chests, null transforms and buildings already wrecked,
                        // so each building is hit only once.
                        if (building.Value == null ||
                            _destroyedBuildings.Contains(building.Key) ||
                            building.Key.Type == EntityType.Den ||
                            building.Key.Type == EntityType.EventChest)
                        {
                            continue;
                        }

                        // Vector2.Distance drops z, so the 5 unit range is measured in the x-y
                        // plane.
                        float distance = Vector2.Distance(corruptor[i].transform.position, building.Value.position);
                        if (distance < 5)
                        {
                            var buildingComponent = building.Value.GetComponent<BuildingComponent>();
                            var buildingHealthComponent = building.Value.GetComponent<BuildingHealthComponent>();

                            buildingComponent.TurnToCapturedGraphic();
                            buildingHealthComponent.TurnToRuins();
                            buildingHealthComponent.DoExplosion();

                            _destroyedBuildings.Add(building.Key);
                        }
                    }
                }

                yield return null;
            }
        }
    }
}
