/*
 * Keeps the player's per-type achievement records (progress and claimed tiers) and builds display
 * entries by combining them with the configured achievement definitions and localized texts. Tier,
 * reward and claimability come from an AchievementLogic that is built fresh from a record on each
 * call. Progress changes are forwarded to the platform processor, which also receives the initial
 * records once it finishes initializing. Listeners learn of changes through two events: one fires
 * while an updated achievement is claimable, the other after the server answers a claim.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.Logic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Localization;
using LpClient.Network.PhotonEngine;
using TableStorageAccess;
using Action = System.Action;

namespace LpClient.Achievement
{
    public class AchievementController
    {
        /// <summary>
        /// Both events start with an empty delegate, so raising them with no subscribers does not
        /// throw a null reference.
        /// </summary>
        public event Action OnAchievementUnlocked = () => { };
        public event Action OnAchievementClaimed = () => { };

        private readonly AchievementSubscriber _achievementSubscriber;
        private readonly IPlatformAchievementProcessor _platformAchievementProcessor;

        /// <summary>
        /// One record per type is expected. Lookups take the first match, and GetAchievement adds
        /// missing types lazily.
        /// </summary>
        private readonly List<AchievementCommon> _achievements = new List<AchievementCommon>();

        public AchievementController(AchievementCommon[] achievements, StorageEnvironmentType environment)
        {
            if (achievements != null)
            {
                _achievements.AddRange(achievements);
            }

            _achievementSubscriber = new AchievementSubscriber(this);
            _platformAchievementProcessor = new GoogleAchievementProcessor();
            // Subscribed before Initialize runs, so an initialization that completes during the
            // call is still caught. It passes the constructor's array, which may be null, not the
            // current list.
            _platformAchievementProcessor.OnInitialized += () =>
            {
                _platformAchievementProcessor.UpdatePlatformAchievements(achievements);
            };
            _platformAchievementProcessor.Initialize(environment);
        }

        public AchievementEntryData[] GetAchievements()
        {
            List<AchievementEntryData> achievements = new List<AchievementEntryData>();

            AchievementConstant[] constantAchievements = Conf.Instance.Achievements;

            // One entry is produced per configured definition, in configuration order. Records
            // whose type has no definition are not shown.
            foreach (AchievementConstant achievementConstant in constantAchievements)
            {
                AchievementCommon oldData =
                _achievements.FirstOrDefault(a => a.Type == achievementConstant.Type);

                LastPlanetsLocalization
                .AchievementLocalizationData loc = LocalizationManager.Instance.GetAchievement(achievementConstant.Type);

                if (oldData == null)
                {
                    // A type with no record is shown as a fresh record with default progress and
                    // tiers. This temporary record is not added to the list.
                    oldData = new AchievementCommon()
                    {
                        Type = achievementConstant.Type
                    };
                }

                AchievementLogic logic = GetAchievementLogic(oldData);

                // The tier index selects the localized name and description, so the localization
                // arrays need an element for every reachable tier.
                var currentTier = logic.GetCurrentTierBasedOnClaimed();

                AchievementEntryData newData = new AchievementEntryData(
                oldData.Type,
                loc.Names[currentTier],
                loc.Descriptions[currentTier],
                currentTier,
                logic.GetCurrentProress(),
                logic.GetTierCompletionProgress(),
                logic.GetNextReward(),
                logic.CanClaim());

                achievements.Add(newData);
            }

            return achievements.ToArray();
        }

        public int GetUnclaimedAchievementCount()
        {
            // Counting runs a full GetAchievements, including localization lookups, for every
            // call.
            List<AchievementEntryData> newAchievements = new List<AchievementEntryData>(GetAchievements());

            int count = 0;

            foreach (AchievementEntryData entry in newAchievements)
            {
                if (entry.IsClaimable)
                {
                    count++;
                }
            }

            return count;
        }

        public bool GetPlatformAchievementShowable()
        {
            return _platformAchievementProcessor.CanShowUi();
        }

        public void UpdateProgress(AchievementType type,
        int progressIncrement)
        {

            AchievementCommon common = GetAchievement(type);

            // Progress is accumulated locally by the increment; a record is created first if the
            // type had none.
            common.Progress += progressIncrement;

            _platformAchievementProcessor.UpdatePlatformAchievement(common);

            AchievementLogic logic = GetAchievementLogic(common);

            // The unlock event fires on every update while the tier is claimable, not only when it
            // first becomes claimable.
            if (logic.CanClaim())
            {
                OnAchievementUnlocked();
            }
        }

        public Int32 ClaimReward(AchievementType type)
        {
            AchievementCommon common = GetAchievement(type);

            AchievementLogic logic = GetAchievementLogic(common);

            // The reward is returned and ClaimedTiers is advanced locally right after sending the
            // request, without waiting for a reply. Only the claimed event waits for the server
            // callback.
            if (logic.CanClaim())
            {
                MessageHandler.Instance.SendOperation(new global::Combat.Network.Requests.Achievements.RedeemAchievementRewardRequest(
                type,
                (short s) => {
                    OnAchievementClaimed();
                }));

                // The logic holds a copy of the old tier count, so the reward read here belongs to
                // the tier being claimed, even though the record is incremented afterwards.
                var result = logic.GetNextReward();

                common.ClaimedTiers++;

                return result;

            }

            // Claiming a non-claimable achievement throws, and callers here do not catch it.
            throw new InvalidOperationException("Can not claim " + type);
        }

        public void ShowPlatformAchievementUi()
        {
            _platformAchievementProcessor.ShowUi();
        }


        private AchievementLogic GetAchievementLogic(AchievementCommon achievementCommon)
        {
            // ClaimedTiers is cast to int. The logic is a snapshot, so later changes to the record
            // do not affect it.
            AchievementLogic logic =
            new AchievementLogic((int)achievementCommon.ClaimedTiers,
            achievementCommon.Progress,
            achievementCommon.Type);

            return logic;
        }

        private AchievementCommon GetAchievement(AchievementType type)
        {
            AchievementCommon result =
            _achievements.FirstOrDefault(a => a.Type == type);

            if (result == null)
            {
                result = new AchievementCommon()
                {
                    Type = type
                };

                _achievements.Add(result);
            }

            return result;
        }
    }
}
