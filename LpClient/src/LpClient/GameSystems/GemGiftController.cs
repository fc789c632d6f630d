/*
 * Shows gem-gift popups one at a time and keeps the tick of the last gift shown in persistent
 * data, so later sessions show only gifts with a smaller tick. Initialize filters incoming gifts
 * against that saved tick and sorts them. ShowPending queues them, and each popup's close callback
 * opens the next popup and saves the closed gift's tick.
 */
using System;
using System.Collections.Generic;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.UIRevamped;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;

namespace LpClient.GameSystems
{
    public class GemGiftController : Singleton<GemGiftController>
    {
        public static readonly string LastGiftTickKey = "LastGemGiftTick";

        public GemGiftController ()
        {
            // Gift ticks count down from DateTime.MaxValue, so a newer gift has a smaller tick.
            // With no saved tick the marker is MaxValue, so every gift counts as newer and all of
            // them are shown.
            _lastTick = DateTime.MaxValue.Ticks.ToString();
            _toBeShown = new List<GemGiftCommon> ();

            if (PersistentData.HasKey(LastGiftTickKey))
            {
                _lastTick = PersistentData.LoadData<string> (LastGiftTickKey);
            }
        }

        private string _lastTick = null;
        private string LastTick
        {
            get
            {
                return _lastTick;
            }
            set
            {
                _lastTick = value;
                PersistentData.SaveData (LastGiftTickKey, _lastTick);
            }
        }

        private List<GemGiftCommon> _toBeShown = null;

        /// <summary>
        /// Gifts are appended to _toBeShown without clearing it, so each call adds to what earlier
        /// calls kept. With null input, only the existing list is re-sorted.
        /// </summary>
        public void Initialize (GemGiftCommon[] gemGifts)
        {
            if (gemGifts != null)
            {
                if (LastTick == null || LastTick.Equals (string.Empty))
                {
                    _toBeShown.AddRange (gemGifts);
                }
                else
                {
                    foreach (var gemGift in gemGifts)
                    {
                        // Keeps only gifts with a smaller tick than the saved one; for example,
                        // with a saved "500", "400" is kept and "600" dropped. A gift whose tick
                        // fails to parse compares as 0 and is dropped.
                        if (CompareTicks (gemGift.Ticks, LastTick) < 0)
                        {
                            _toBeShown.Add (gemGift);
                        }
                    }
                }
            }

            // Sorts in descending tick order, oldest first.
            _toBeShown.Sort (delegate (GemGiftCommon gift1, GemGiftCommon gift2)
            {
                // Swapping the arguments reverses the comparison, so larger ticks come first.
                return CompareTicks (gift2.Ticks, gift1.Ticks);
            });
        }

        /// <summary>
        /// _toBeShown is not cleared here, so calling this again shows the same gifts again.
        /// </summary>
        public void ShowPending ()
        {
            if (_toBeShown.Count > 0)
            {
                var showQueue = new Queue<GemGiftCommon> ();
                for (var i = 0; i < _toBeShown.Count; i++)
                {
                    showQueue.Enqueue (_toBeShown [i]);
                }

                ShowGifts (showQueue);
            }
        }

        /// <summary>
        /// Any parse failure, such as a non-numeric or null tick, makes the two ticks compare as
        /// equal.
        /// </summary>
        private int CompareTicks (string tick1, string tick2)
        {
            try
            {
                var result = long.Parse(tick1);
                var toCompare = long.Parse(tick2);
                return result.CompareTo(toCompare);
            }
            catch (Exception)
            {
                //Do Nothing
            }
            
            return 0;
        }

        private void ShowGifts (Queue<GemGiftCommon> showQueue)
        {
            var displayer = SingletonMonoBehaviourSimple<UiSpawner>.Instance.Spawn<SmallRewardPopupDisplayer> (true);
            var gift = showQueue.Dequeue ();
            if (gift != null)
            {
                var rewards = new RewardData []
                {
                    new RewardData (RewardType.Gem, gift.Gems)
                };
                // The close callback opens the next popup before saving this gift's tick; the
                // LastTick setter writes the tick through to persistent data.
                displayer.Display (gift.Message, rewards, delegate ()
                {
                    if (showQueue.Count > 0)
                    {
                        ShowGifts(showQueue);
                    }

                    LastTick = gift.Ticks;
                });
            }
        }
    }
}
