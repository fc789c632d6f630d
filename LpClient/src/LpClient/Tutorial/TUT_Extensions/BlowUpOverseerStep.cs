/*
 * Tutorial step that waits 2 seconds, then replaces qualifying objects of the player's own
 * alliance with an explosion and ruins. Objects are handled one at a time, 0.1 seconds apart, and
 * the step advances afterwards. Keys are visited in BotsAllianceSlotComparer order, and every ruin
 * is handed to the trash manager for later cleanup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CommonData.TypeEnums;
using LpClient.Audio;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class BlowUpOverseerStep : TutorialConstraintStep
    {
        public GameObject ExplosionPrefab;
        public GameObject RuinsPrefab;
        public TutorialTrashManager TutorialTrashManager;

        protected override void OnEnable()
        {
            base.OnEnable();
            StartCoroutine(BlowUp());
        }

        private IEnumerator BlowUp()
        {
            yield return new WaitForSeconds(2f);

            var objMap = MapManager.Instance.ObjectRepositoryExtensionOwn.GetChildrenOfOwnAllianceObject();

            // Looping over a copied key list lets RemoveObject delete dictionary entries during
            // the loop.
            var sortedKeys = objMap.Keys.ToList();
            sortedKeys.Sort(new BotsAllianceSlotComparer());

            foreach (var key in sortedKeys)
            {
                if (objMap[key].Data.Type == (byte)GalaxyObjectType.None && objMap[key].Data.SubType != 0)
                {
                    var explosion = Instantiate(ExplosionPrefab, objMap[key].transform.position, Quaternion.identity) as GameObject;
                    AlignWithCamera.AlignGlobalRotation(explosion.transform);
                    // Moves the explosion 5 units against its camera-aligned forward axis.
                    explosion.transform.Translate(explosion.transform.forward*-5f, Space.World);
                    SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.LargeExplosion);

                    // Both spawns read the object's position, so they must run before RemoveObject
                    // recycles it and drops its key.
                    var ruins = Instantiate(RuinsPrefab, objMap[key].transform.position, Quaternion.identity) as GameObject;
                    ruins.transform.localScale = new Vector3(3f, 3f, 3f);

                    RemoveObject(objMap, key);

                    yield return new WaitForSeconds(0.1f);
                    TutorialTrashManager.AddForLaterCleaning(ruins);
                }
            }

            GoToNextStep();
        }

        private void RemoveObject(Dictionary<byte, GalaxyObject> o, byte k)
        {
            o[k].Recycle();
            o.Remove(k);
        }
    }

    public class BotsAllianceSlotComparer : IComparer<byte>
    {
        /// <summary>
        /// Sorts slot 255 first, 253 second, then the rest ascending: keys 3, 253, 1, 255 become
        /// 255, 253, 1, 3.
        /// </summary>
        public int Compare(byte x, byte y)
        {
            if (x == byte.MaxValue)
                return -1;
            if (y == byte.MaxValue)
                return 1;

            if (x == 253)
                return -1;
            if (y == 253)
                return 1;

            if (x > y)
                return 1;
            if (x < y)
                return -1;
            else
                return 0;
        }
    }
}
