/*
 * Drives RedeemChestDisplayer with fixed data whenever this object is enabled. It resets game
 * events and the client cache and sets the own player to a new alliance id. It then points the
 * donate effect at a chat button from the scene and shows a CombatVictory chest with two point
 * rewards and three resource rewards.
 */
using System;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.ChestReward;
using UnityEngine;

namespace LpClient.UIRevamped.RedeemChest
{
    public class RedeemChestMockup : MonoBehaviour
    {
        public RedeemChestDisplayer Displayer;
        public DonateChestEffect DonateEffect;
        public UIWidget ChatToggleButton;

        private void OnEnable()
        {
            GameEvents.Events.InitializeInstance();
            GameEvents.ClientCache.Reset();
            // A non-empty alliance id gives the own player an alliance.
            GameEvents.ClientCache.OwnPlayer = new PlayerCommon(){AllianceId = Guid.NewGuid()};

            // Assigned before the donate effect runs, so DonateChestEffect does not need the chat
            // system to find its target.
            DonateEffect.ChatToggleButton = ChatToggleButton;

            Displayer.Display("sup",
                new ChestCommon() {ChestType = ChestType.CombatVictory, ChestId = Guid.NewGuid(), IsRedeemed = false, PlanetLevel = 2},
                new[]
                {
                    new ChestRewardWrapper(RewardType.AllianceDonationPoints, 2), 
                    new ChestRewardWrapper(RewardType.AlliancePoint, 1),
                    new ChestRewardWrapper(RewardType.Gas, 4242), 
                    new ChestRewardWrapper(RewardType.Metal, 21232),
                    new ChestRewardWrapper(RewardType.Crystal, 2322), 
                }, true, b => {});

        }
        

    }
}
