/*
 * At Awake, prewarms the entry pools of each configured list with its count. It also spawns the
 * achievement displayer, hides it and prewarms its collection with AchievementEntryCount entries.
 */
using LpClient.Achievement;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class UiPoolInitializer : MonoBehaviour
    {
        public UiPoolSettings[] ListsToInitiaze;
        public int AchievementEntryCount = 14;
        
        private void Awake()
        {
            foreach (var listSettings in ListsToInitiaze)
            {
                listSettings.ListEntries.InitialiazePool(listSettings.Count);
            }

            // Spawning untracked keeps UiSpawner's timed cleanup from destroying this displayer.
            var achievementDisplayer = SingletonMonoBehaviourSimple<UiSpawner.UiSpawner>.Instance.Spawn<AchievementDisplayer>(false);
            achievementDisplayer.SetState(false);
            achievementDisplayer.Collection.InitialiazePool(AchievementEntryCount);
        }
    }

    [System.Serializable]
    public class UiPoolSettings
    {
        public string Name;
        public AbstractCollectionEntries ListEntries;
        public int Count;
    }
}
