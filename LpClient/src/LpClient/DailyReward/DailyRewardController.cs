/*
 * Presents a player's daily login rewards to the client by wrapping DailyRewardCommon and a
 * DailyRewardLogic built from it, turning their claimed flags and day counters into status-tagged
 * entries for the current day, the current batch of resource rewards, the whole progress bar and
 * every chest. Those arrays are built lazily on first read and cached. Redeeming a resource or a
 * chest writes the claimed flag locally, drops the affected caches, then either sends a request to
 * the server or fires a game event, and asks DailyRewardNotificationSubscriber to reschedule local
 * notifications. Every public member calls CheckIfReady first, which passes only once the logic
 * object exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Enum;
using Common.Logic;
using Combat.Network.Requests.DailyReward;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Utilities;
using UnityEngine;
using LpClient.ChestReward;
using LpClient.Metrics;
using LpClient.Network;
using LpClient.Network.PhotonEngine;

namespace LpClient.DailyReward
{
    public class DailyRewardController
    {
        /// <summary>
        /// Shared state whose RewardsClaimed and ChestsClaimed arrays this class both reads for
        /// statuses and writes on redeem.
        /// </summary>
        readonly DailyRewardCommon _dailyReward;
        readonly DailyRewardLogic _dailyRewardLogic;

        /// <summary>
        /// Lazy caches where null means rebuild on next read; progress bar entries reuse the
        /// objects held in _allChests, so RedeemChest clears all three together.
        /// </summary>
        DailyChestRewardData[] _allChests;
        DailyRewardDataBase[] _currentRewardBatch;
        DailyRewardDataBase[] _rewardProgressBar;
        /// <summary>
        /// Server time at construction, passed along with the chest redeem event.
        /// </summary>
        readonly DateTime _initializationTime;

        readonly DailyRewardNotificationSubscriber _notificationSubscriber; 

        /// <summary>
        /// Order matters: _dailyRewardLogic must be assigned before GetCurrentDayReward and
        /// AllChests run, since both go through CheckIfReady and would otherwise throw.
        /// onInitialized is called synchronously at the end, after notifications are scheduled.
        /// </summary>
        public DailyRewardController(Guid playerId, DailyRewardCommon dailyRewardCommon, Action onInitialized)
        {
            MetricsWrapper.LogMetrics("login:day" + dailyRewardCommon.CurrentDay);
            _initializationTime = ServerTime.UtcNow;
            _dailyReward = dailyRewardCommon;
            _dailyRewardLogic = new DailyRewardLogic(playerId, dailyRewardCommon, new RandomGenerator());

            DailyRewardDataBase currentDayReward = GetCurrentDayReward();

            _notificationSubscriber = new DailyRewardNotificationSubscriber(_dailyRewardLogic);
            _notificationSubscriber.HandleDailyRewardUpdated(currentDayReward.Status);
            _notificationSubscriber.HandleChests(AllChests);

            onInitialized();
        }

        /// <summary>
        /// One entry per reward day, built once and reused until RedeemChest clears it.
        /// </summary>
        public DailyRewardDataBase[] RewardProgressBar
        {
            get
            {
                CheckIfReady();
                if (_rewardProgressBar == null)
                {
                    _rewardProgressBar = SolveRewardProgressBar();
                }
                return _rewardProgressBar;
            }
        }

        public DailyRewardDataBase[] CurrentRewardBatch
        {
            get
            {
                CheckIfReady();
                if (_currentRewardBatch == null)
                {
                    _currentRewardBatch = SolveCurrentRewardBatch();
                }
                return _currentRewardBatch;
            }
        }

        public DailyChestRewardData[] AllChests
        {
            get
            {
                CheckIfReady();
                if (_allChests == null)
                {
                    _allChests = SolveAllChests();
                }
                return _allChests;
            }
        }

        public int CurrentProgressDay
        {
            get
            {
                CheckIfReady();
                return _dailyRewardLogic.ProgressDay;
            }
        }

        /// <summary>
        /// Marks today's batch slot claimed before the server replies, so statuses read right after
        /// already show it redeemed; only the batch cache is cleared because chest entries are
        /// built from ChestsClaimed alone. The request callback logs the redeemed metric whatever
        /// error code it receives, and the method returns today's reward from the logic object.
        /// </summary>
        public RewardData RedeemResources()
        {
            CheckIfReady();
            _dailyReward.RewardsClaimed[_dailyRewardLogic.CurrentBatchDay] = true;
            _currentRewardBatch = null;
            MessageHandler.Instance.SendOperation(new RedeemDailyRewardRequest(errorCode =>
                {
                    RecordRedeemedMetric();
                }));

            _notificationSubscriber.HandleDailyRewardUpdated(DailyRewardStatus.Redeemed);
            return _dailyRewardLogic.RewardForToday;
        }

        /// <summary>
        /// Marks the current chest claimed and clears every cache because the progress bar and
        /// batch both hold chest entries, then fires StartRedeemingChestEvent with the construction
        /// time and RecordRedeemedMetric as callback. HandleChests gets a freshly rebuilt
        /// AllChests, so the redeemed chest's notification is cancelled on its first pass.
        /// </summary>
        public void RedeemChest()
        {
            CheckIfReady();

            _dailyReward.ChestsClaimed[_dailyRewardLogic.CurrentChestNumber] = true;
            _allChests = null;
            _rewardProgressBar = null;
            _currentRewardBatch = null;

            LpClient.GameEvents.Events.Fire(new StartRedeemingChestEvent(_dailyReward.RewardChest, ChestSourceType.DailyReward, _initializationTime, RecordRedeemedMetric));

            _notificationSubscriber.HandleDailyRewardUpdated(DailyRewardStatus.Redeemed);
            _notificationSubscriber.HandleChests(AllChests);
        }

        void RecordRedeemedMetric()
        {
            MetricsWrapper.LogMetrics("dailyReward:redeemed:day" + _dailyReward.CurrentDay);
        }

        /// <summary>
        /// On chest days returns a chest entry whose status comes from the parameterless
        /// SolveChestStatus; on other days returns a resource entry for RewardForToday with its
        /// status relative to CurrentBatchDay.
        /// </summary>
        public DailyRewardDataBase GetCurrentDayReward()
        {
            CheckIfReady();
            if (_dailyRewardLogic.IsChestDay)
            {
                DailyRewardStatus status = SolveChestStatus();
                bool isLastReward = SolveIfLastRewardDay(_dailyRewardLogic.ProgressDay);
                int chestNumber = DailyRewardLogic.GetChestNumber(_dailyRewardLogic.ProgressDay);
                return new DailyChestRewardData(status, _dailyRewardLogic.CurrentChestType, chestNumber, isLastReward);
            }

            RewardData reward = _dailyRewardLogic.RewardForToday;
            DailyRewardStatus rewardStatus = SolveRewardStatus(_dailyRewardLogic.CurrentBatchDay);
            return new DailyResourceRewardData(reward.RewardType, reward.Amount, rewardStatus);
        }

        /// <summary>
        /// Builds one entry per day from 0 to TotalRewardDays - 1, where chest days take the shared
        /// object from AllChests and other days a DailyInvisibleRewardData placeholder. For
        /// example, if only day 6 of 7 were a chest day, the result would be six placeholders
        /// followed by that chest.
        /// </summary>
        DailyRewardDataBase[] SolveRewardProgressBar()
        {
            List<DailyRewardDataBase> rewards = new List<DailyRewardDataBase>();
            for(int i = 0; i < _dailyRewardLogic.TotalRewardDays; i++)
            {
                if(_dailyRewardLogic.IsChest(i))
                {
                    int chestNumber = DailyRewardLogic.GetChestNumber(i);
                    DailyRewardDataBase chestRewardData = AllChests[chestNumber];
                    rewards.Add(chestRewardData);
                }
                else
                {
                    rewards.Add(new DailyInvisibleRewardData());
                }

            }

            return rewards.ToArray();
        }

        /// <summary>
        /// Lists one resource entry per RewardsClaimed slot, then appends the current chest as the
        /// last element.
        /// </summary>
        DailyRewardDataBase[] SolveCurrentRewardBatch()
        {
            List<DailyRewardDataBase> currentRewardBatch = new List<DailyRewardDataBase>();

            for(int i = 0; i < _dailyReward.RewardsClaimed.Length; i++)
            {
                // A slot that throws IndexOutOfRangeException, such as one past the end of
                // Rewards, is left out, so the batch can be shorter than RewardsClaimed.
                try
                {
                    RewardData reward = _dailyRewardLogic.Rewards[i];
                    DailyRewardStatus status = SolveRewardStatus(i);
                    currentRewardBatch.Add(new DailyResourceRewardData(reward.RewardType, reward.Amount, status));
                } catch(IndexOutOfRangeException) 
                {
                }
            }

            int chestNumber = _dailyRewardLogic.CurrentChestNumber;
            DailyChestRewardData chestData = AllChests[chestNumber];
            currentRewardBatch.Add(chestData);

            return currentRewardBatch.ToArray();
        }

        /// <summary>
        /// The list index doubles as the chest number, so entry i matches ChestsClaimed[i] and
        /// ChestTypes[i]; a chest is flagged last when its day is the final reward day.
        /// </summary>
        DailyChestRewardData[] SolveAllChests()
        {
            List<DailyChestRewardData> chests = new List<DailyChestRewardData>();
            for(int i = 0; i < _dailyReward.ChestsClaimed.Length; i++)
            {
                DailyRewardStatus status = SolveChestStatus(i);
                int chestDay = _dailyRewardLogic.GetDayFromChestNumber(i);
                bool isLastChest = SolveIfLastRewardDay(chestDay);

                chests.Add(new DailyChestRewardData(status, _dailyRewardLogic.ChestTypes[i], i, isLastChest));
            }

            return chests.ToArray();
        }

        /// <summary>
        /// Reads the claimed flag for the day, so day must be a valid RewardsClaimed index or the
        /// array access throws.
        /// </summary>
        DailyRewardStatus SolveRewardStatus(int day)
        {
            bool isRedeemed = _dailyReward.RewardsClaimed[day];
            return SolveRewardStatus(day, isRedeemed);
        }

        /// <summary>
        /// Status relative to CurrentBatchDay; with CurrentBatchDay 3, unclaimed day 1 is Missed,
        /// unclaimed day 3 CurrentlyAvailable, unclaimed day 5 AvailableLater, claimed day 3
        /// CurrentDayRedeemed and any other claimed day Redeemed.
        /// </summary>
        DailyRewardStatus SolveRewardStatus(int day, bool isRedeemed)
        {
            DailyRewardStatus status;
            if(!isRedeemed)
            {
                if(_dailyRewardLogic.CurrentBatchDay == day)
                {
                    status = DailyRewardStatus.CurrentlyAvailable;
                }
                else if(_dailyRewardLogic.CurrentBatchDay > day)
                {
                    status = DailyRewardStatus.Missed;
                }
                else
                {
                    status = DailyRewardStatus.AvailableLater;
                }
            }
            else
            {
                if(_dailyRewardLogic.CurrentBatchDay == day)
                {
                    status = DailyRewardStatus.CurrentDayRedeemed;
                }
                else
                {
                    status = DailyRewardStatus.Redeemed;
                }
            }

            return status;
        }

        /// <summary>
        /// The claimed flag is found through the chest number of _dailyReward.CurrentDay while the
        /// day compared is ProgressDay; called from GetCurrentDayReward on chest days.
        /// </summary>
        DailyRewardStatus SolveChestStatus()
        {
            int chestNumber = DailyRewardLogic.GetChestNumber(_dailyReward.CurrentDay);
            bool isRedeemed = _dailyReward.ChestsClaimed[chestNumber];

            return SolveChestStatus(_dailyRewardLogic.ProgressDay, isRedeemed);
        }

        /// <summary>
        /// Converts the chest number to its day so the status is measured on the same day scale as
        /// ProgressDay.
        /// </summary>
        DailyRewardStatus SolveChestStatus(int chestNumber)
        {
            bool isRedeemed = _dailyReward.ChestsClaimed[chestNumber];

            int chestDay = _dailyRewardLogic.GetDayFromChestNumber(chestNumber);
            return SolveChestStatus(chestDay, isRedeemed);
        }

        /// <summary>
        /// Same rules as the reward status but measured against ProgressDay instead of
        /// CurrentBatchDay; with ProgressDay 13 an unclaimed chest on day 6 is Missed and one on
        /// day 20 AvailableLater.
        /// </summary>
        DailyRewardStatus SolveChestStatus(int day, bool isRedeemed)
        {
            DailyRewardStatus status;
            if(!isRedeemed)
            {
                if(_dailyRewardLogic.ProgressDay == day)
                {
                    status = DailyRewardStatus.CurrentlyAvailable;
                }
                else if(_dailyRewardLogic.ProgressDay > day)
                {
                    status = DailyRewardStatus.Missed;
                }
                else
                {
                    status = DailyRewardStatus.AvailableLater;
                }
            }
            else
            {
                if(_dailyRewardLogic.ProgressDay == day)
                {
                    status = DailyRewardStatus.CurrentDayRedeemed;
                }
                else
                {
                    status = DailyRewardStatus.Redeemed;
                }
            }

            return status;
        }

        /// <summary>
        /// Days are zero-based, so with 28 reward days only day 27 counts as last.
        /// </summary>
        bool SolveIfLastRewardDay(int day)
        {
            return day == _dailyRewardLogic.TotalRewardDays - 1;
        }

        /// <summary>
        /// Throws InvalidOperationException while _dailyRewardLogic is null, which happens only
        /// inside the constructor before it is assigned.
        /// </summary>
        void CheckIfReady()
        {
            if (!IsReady)
            {
                throw new InvalidOperationException("Can not access daily rewards before initialization is over");
            }
        }

        bool IsReady
        {
            get { return _dailyRewardLogic != null; }
        }
    }

    /// <summary>
    /// Common base for progress bar, batch and current-day entries; the status is fixed at
    /// creation, so showing a changed status needs a new entry.
    /// </summary>
    public abstract class DailyRewardDataBase
    {
        protected DailyRewardDataBase(DailyRewardStatus status)
        {
            Status = status;
        }

        public DailyRewardStatus Status { get; private set; }
    }
}
