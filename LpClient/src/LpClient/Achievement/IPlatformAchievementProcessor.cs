/*
 * Pushes achievement data to a platform and shows its UI after Initialize for a storage
 * environment. Callers can check IsInitialized or subscribe to OnInitialized to learn when it is
 * ready.
 */
using System;
using CommonData.EntityCommons;
using TableStorageAccess;

namespace LpClient.Achievement
{
	public interface IPlatformAchievementProcessor
    {
        bool IsInitialized { get; }
        event Action OnInitialized;
        void Initialize(StorageEnvironmentType environment);
        void UpdatePlatformAchievements(AchievementCommon[] achievements);
        void UpdatePlatformAchievement(AchievementCommon achievement);
        void ShowUi();
        bool CanShowUi();
    }
}
