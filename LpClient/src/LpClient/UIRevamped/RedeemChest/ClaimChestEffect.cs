/*
 * Plays the claim animation for chest rewards. Each reward row flies a currency effect from its
 * own position to the resource bar slot of its currency type. After starting every effect, it
 * deactivates its own game object. The spawner is created in Awake, so DisplayRewards needs the
 * component to have woken first.
 */
using System.Collections.Generic;
using CommonData.TypeEnums;
using LpClient.Combat.UI;
using LpClient.Effects;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped.RedeemChest
{
    public class ClaimChestEffect : MonoBehaviour
    {
        public ListEntries RewardList;

        [Header("bezier effect")]
        public Transform Container;
        public CurrencyEffectConfig Config;
        private CurrencyEffectSpawner _currencyEffectSpawner;
        private readonly List<GameObject> _rewards = new List<GameObject>();

        private ResourceBarPositionSolver _resourceBarPositionSolver { get { return ResourceBarPositionSolver.Instance; } }

        private void Awake()
        {
            _currencyEffectSpawner = new CurrencyEffectSpawner(this, Container, Config);
        }

        /// <summary>
        /// Entries that are not RewardEntry are skipped. The object is deactivated even when
        /// nothing was started.
        /// </summary>
        public void DisplayRewards(IEnumerable<ICollectionEntry> rewardEntries)
        {
            foreach (var rewardCollectionEntry in rewardEntries)
            {
                if (rewardCollectionEntry is RewardEntry)
                {
                    RewardEntry reward = (RewardEntry)rewardCollectionEntry;
                    DisplayDonate(reward);
                }
            }
            gameObject.SetState(false);
        }

        private void DisplayDonate(RewardEntry rewardEntry)
        {
            // The reward's icon type is mapped to a currency type. That currency type picks both
            // the effect and its resource bar target position.
            var currentyType = EnumUtils.ToCurrencyType(rewardEntry.RewardIcon.Type);
            _currencyEffectSpawner.StartEffect(rewardEntry.transform, _resourceBarPositionSolver.GetPosition(currentyType), 100f, currentyType, false, false);
        }
    }
}
