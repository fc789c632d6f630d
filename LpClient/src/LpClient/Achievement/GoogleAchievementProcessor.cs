/*
 * Pushes achievement progress to Google Play. Initialize picks test or live achievement ids from
 * the environment and raises OnInitialized once Google Play reports its achievements loaded. Each
 * later update compares an achievement's progress with its tier marks from Conf. It unlocks every
 * Google Play achievement whose mark has been reached and which is not yet unlocked.
 */
namespace LpClient.Achievement
{
    using CommonData.EntityCommons;
    using SA.Common.Pattern;
    using System;
    using TableStorageAccess;

    public class GoogleAchievementProcessor : IPlatformAchievementProcessor
    {
        bool _isTest;

        public event Action OnInitialized = () => { };

        public bool IsInitialized { get; private set; }

        public void Initialize (StorageEnvironmentType environment) {
            _isTest = (environment == StorageEnvironmentType.TestRemote);
            Singleton<GooglePlayManager>.Instance.LoadAchievements();
            // The handler goes onto a static event, so each call to Initialize adds one more
            // handler.
            GooglePlayManager.ActionAchievementsLoaded += (result) => {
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
                var playerAchievementList = _isTest ? constant.TestGooglePlayAchievementIds : constant.GooglePlayAchievementIds;
                for (int i = 0; i < playerAchievementList.Length; i++) {
                    string playerAchievementId = playerAchievementList[i];
                    GPAchievement platformAchievementData = Singleton<GooglePlayManager>.Instance.GetAchievement(playerAchievementId);
                    // Id i belongs to tier mark i+1, skipping the first mark. With marks 0, 100,
                    // 1000 and progress 111, id 0 (goal 100) is unlocked and id 1 (goal 1000) is
                    // not.
                    int platformGoalValue = constant.TierMarks[i + 1];
                    if (achievement.Progress >= platformGoalValue && platformAchievementData.State != GPAchievementState.STATE_UNLOCKED) {
                        Singleton<GooglePlayManager>.Instance.UnlockAchievementById(playerAchievementId);
                    }
                }
            }
        }

        public void ShowUi()
        {
            Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
        }

        public bool CanShowUi() {
            return true;
        }
    }
}
