/*
 * Pushes achievement progress to Game Center. Initialize chooses test or live ids from the
 * environment and raises OnInitialized once Game Center reports its achievements loaded. Each
 * update looks up the achievement's tier marks in Conf. It submits 100 percent for every Game
 * Center achievement whose mark the progress has reached and which still stands below 100 percent.
 * ShowUi opens the Game Center screen, while CanShowUi reports false.
 */
namespace LpClient.Achievement
{
    using CommonData.EntityCommons;
    using System;
    using TableStorageAccess;

    public class IosAchievementProcessor : IPlatformAchievementProcessor
    {
        bool _isTest;

        public event Action OnInitialized = () => { };

        public bool IsInitialized { get; private set; }

        public void Initialize (StorageEnvironmentType environment) {

            _isTest = (environment == StorageEnvironmentType.TestRemote);
            GameCenterManager.LoadAchievements();
            GameCenterManager.OnAchievementsLoaded += (result) => {
                IsInitialized = true;
                OnInitialized.Invoke();
            };
        }

        public void UpdatePlatformAchievements(AchievementCommon[] achievements) {
            foreach (var achievement in achievements) {
                UpdatePlatformAchievement(achievement);
            }
        }

        public void UpdatePlatformAchievement(AchievementCommon achievement) {
            var constant = Common.Constants.Conf.Instance.GetAchievementConstant(achievement.Type);
            if (constant != null) {
                var playerAchievementList = _isTest ? constant.TestGameCenterAchievementIds : constant.GameCenterAchievementIds;
                for (int i = 0; i < playerAchievementList.Length; i++) {
                    string playerAchievementId = playerAchievementList[i];
                    GK_AchievementTemplate platformAchievementData = GameCenterManager.GetAchievement(playerAchievementId);
                    // As with Google Play, id i maps to mark i+1; progress 1002 against marks 0,
                    // 100, 1000 completes both ids.
                    int platformGoalValue = constant.TierMarks[i+1];
                    if (achievement.Progress >= platformGoalValue && platformAchievementData.Progress < 100f) {
                        GameCenterManager.SubmitAchievement(100f, playerAchievementId);
                    }
                }
            }
        }

        public void ShowUi()
        {
            GameCenterManager.ShowAchievements();
        }

        public bool CanShowUi() {
            return false;
        }
    }
}
