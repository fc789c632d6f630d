/*
 * Builds a stand-alone achievement screen from fixed data whenever the component is enabled.
 * OnEnable first installs a logger and a configuration holding three achievement constants. It
 * then puts three hand-made achievement records into a new AchievementController stored in
 * ClientCache. Finally it spawns the display prefab through the UiSpawner singleton. The
 * configuration goes in before the controller and display are created, so anything they read from
 * Conf sees these constants.
 */
namespace LpClient.Achievement
{

    using UnityEngine;
    using Utility.Generic;
    using UIRevamped.UiSpawner;
    using IxneBex.Logging.Common;
    using LpClient.Logging;
    using LpClient.GameEvents;
    using Common.Constants;

    public class AchievementMockup : MonoBehaviour
    {
        public GameObject AchievementDisplayPrefab;

        private void OnEnable () {
            InitializeConfig();
            var fakeData = new System.Collections.Generic.List<CommonData.EntityCommons.AchievementCommon>
            {
                new CommonData.EntityCommons.AchievementCommon()
                {
                    // The progress values fall at different places against the tier marks 0, 100
                    // and 1000 set below: 12 is under the first nonzero mark, 111 passes 100 but
                    // not 1000, and 1002 passes 1000.
                    Progress = 12,
                    ClaimedTiers = CommonData.TypeEnums.AchievementClaimStatus.None,
                    Type = CommonData.TypeEnums.AchievementType.Credit
                },
                new CommonData.EntityCommons.AchievementCommon()
                {
                    Progress = 111,
                    ClaimedTiers = CommonData.TypeEnums.AchievementClaimStatus.None,
                    Type = CommonData.TypeEnums.AchievementType.Plastic
                },
                new CommonData.EntityCommons.AchievementCommon()
                {
                    Progress = 1002,
                    ClaimedTiers = CommonData.TypeEnums.AchievementClaimStatus.None,
                    Type = CommonData.TypeEnums.AchievementType.Alloy
                },
            };

            // Replaces whatever controller ClientCache held with one built on this fake data for
            // the TestRemote environment.
            ClientCache.AchievementController =
                new AchievementController(fakeData.ToArray(), TableStorageAccess.StorageEnvironmentType.TestRemote);

            var instance = SingletonMonoBehaviourSimple<UiSpawner>.Instance.SpawnUiPrefab(AchievementDisplayPrefab, true);
            var display = instance.GetComponent<AchievementDisplayer>();

        }

        void InitializeConfig()
        {
            LogManager.SetLoggerFactory(new UnityLoggerFactory());

        Configuration configuration = new Configuration
            {
                Achievements = new[]
                {
                    new AchievementConstant
                    {
                        // All three types get the same three tier marks and the same three
                        // rewards.
                        Type = CommonData.TypeEnums.AchievementType.Plastic,
                        TierMarks = new[] { 0, 100, 1000 },
                        TierRewards = new[] { 4, 5, 6 }
                    },
                                        new AchievementConstant
                    {
                        Type = CommonData.TypeEnums.AchievementType.Alloy,
                        TierMarks = new[] { 0, 100, 1000 },
                        TierRewards = new[] { 4, 5, 6 }
                    },
                                        new AchievementConstant
                    {
                        Type = CommonData.TypeEnums.AchievementType.Credit,
                        TierMarks = new[] { 0, 100, 1000 },
                        TierRewards = new[] { 4, 5, 6 }
                    }
                }
            };
            Conf.SetConfiguration(configuration);
        }
    }
}
