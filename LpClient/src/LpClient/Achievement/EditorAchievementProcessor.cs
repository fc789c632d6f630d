/*
 * Achievement processor that does no platform work: Initialize marks it ready and raises
 * OnInitialized at once, the update and ShowUi methods do nothing, and CanShowUi reports true.
 */
namespace LpClient.Achievement
{

    using CommonData.EntityCommons;
    using System;
    using TableStorageAccess;

    public class EditorAchievementProcessor : IPlatformAchievementProcessor
    {

        /// <summary>
        /// Starting with an empty handler keeps Invoke from failing when nobody has subscribed.
        /// </summary>
        public event Action OnInitialized = () => { };

        public bool IsInitialized { get; private set; }

        public void Initialize (StorageEnvironmentType environment) {
            IsInitialized = true;
            OnInitialized.Invoke();
        }

        public void UpdatePlatformAchievements(AchievementCommon[] achievements) {

        }

        public void UpdatePlatformAchievement(AchievementCommon achievement) {

        }

        public void ShowUi()
        {

        }

        public bool CanShowUi() {
            return true;
        }
    }

}
