/*
 * Keeps game objects created during a tutorial so they can all be destroyed together when the
 * module is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.Tutorial
{
    public class TutorialTrashManager : TutorialModule
    {
        private readonly List<GameObject> _trash = new List<GameObject>();

        public void AddForLaterCleaning(GameObject trash)
        {
            _trash.Add(trash);
        }

        public override void DisableModule()
        {
            foreach (GameObject obj in _trash)
            {
                Destroy(obj);
            }

            // Clearing the list keeps a later disable from trying to destroy the same objects
            // again.
            _trash.Clear();
        }
    }
}
