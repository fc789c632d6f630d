/*
 * Computes raid rewards from Conf constants: the alliance credits a winner loots from a defending
 * alliance bank, and the alliance points split among raid participants. The point calculation runs
 * WithoutTax, then WithTax, then PlayerPortion. PlayerPortion divides the taxed total and picks
 * one player's share with a Random seeded from the raid and player ids.
 */
using Common.Constants;
using Common.MathUtils;
using CommonData.TypeEnums;
using CommonData.SharedDataInterfaces;
using System;
using System.Linq;
using Random = System.Random;

namespace Common.Logic
{
    public static class RaidRewardCalculator
    {

        public static int CalculateWinnersAllianceCreditLoot(IPlayerData[] attackerAlliancePlayers, IPlayerData[] defenderAlliancePlayers, int resourcesInAllianceBank, int stationLevel)
        {
            var stationConstant = Conf.Instance.GetStationConstant(AllianceStationType.AlliancBank);
            var stationCapacity = stationConstant.Capacity[stationLevel];
            // ProtectionPercentage is a whole percent and becomes a fraction here, so 20 becomes
            // 0.2.
            var percentage = (float)stationConstant.ProtectionPercentage[stationLevel] / 100;

            var attackerLevelsSum = attackerAlliancePlayers.Sum(p => p.Level);
            var defenderLevelsSum = defenderAlliancePlayers.Sum(p => p.Level);

            // This is integer division. Sums of 30 and 45 give 0, so nothing is looted, while any
            // defender sum at least as large as the attacker sum gives 1 after the clamp. An
            // attacker sum of 0 throws DivideByZeroException.
            var lootFactor = defenderLevelsSum / attackerLevelsSum;
            lootFactor = Math.Min(lootFactor, 1);
            // Only bank contents above the station capacity can be looted. For example, 5000 held
            // with capacity 3000, 20% protection and factor 1 gives 2000*0.8 = 1600.
            var lootableAmount = resourcesInAllianceBank - stationCapacity;
            lootableAmount = Math.Max(lootableAmount, 0);

            var lootAmount = Convert.ToInt32(lootableAmount*(1-percentage)*lootFactor);
            return lootAmount;
        }

        private static AllianceRaidRewardConstant raidRewardConstant
        {
            get { return Conf.Instance.AllianceRaidRewardConstant; }
        }

        public static int CalculateAlliancePointRewardPlayerPortion(Guid raidId, Guid playerId,
            int attackerAlliancePointsOnRaidStart, int defenderAlliancePointsOnRaidStart,
            int alliancePointRedeemedAmount, int participantCount, int participantsWhoRedeemedCount)
        {
            var rewardWithTax = CalculateAlliancePointRewardWithTax(attackerAlliancePointsOnRaidStart,
                defenderAlliancePointsOnRaidStart);

            var redeemed = alliancePointRedeemedAmount;
            var remainingReward = rewardWithTax - redeemed;
            var whoRedeemedCount = participantsWhoRedeemedCount;
            var whoDidNotRedeemedCount = participantCount - whoRedeemedCount;
            var fixedShare = 0;

            if (participantCount != 0)
            {
                // Even split of the taxed total among all participants; zero participants leaves
                // it 0.
                fixedShare = rewardWithTax/participantCount;
            }

            float difShare = 0;
            int randomShare;
            if (whoDidNotRedeemedCount != 0)
            {
                // Ceiling of the remaining reward over those who have not redeemed. For example,
                // 70 left over 3 players is 23 remainder 1, so 24.
                difShare = remainingReward%whoDidNotRedeemedCount;
                randomShare = remainingReward/whoDidNotRedeemedCount;
            }
            else
            {
                randomShare = remainingReward;
            }

            if (difShare > 0)
            {
                randomShare = randomShare + 1;
            }

            var raidHash = CommonMathUtils.GetHashInt(raidId);
            var playerIdHash = CommonMathUtils.GetHashInt(playerId);
            // Seeding from both hashes makes the draw repeatable for the same raid and player.
            var random = new Random(raidHash + playerIdHash);

            var reward = fixedShare;

            // Draws from fixedShare to randomShare inclusive, so fixed 25 and random 45 give
            // 25..45. If randomShare is not larger, the fixed share is returned.
            if (fixedShare < randomShare)
            {
                reward = random.Next(fixedShare, randomShare + 1);
            }

            return reward;
        }

        public static int CalculateAlliancePointRewardWithTax(int attackerAlliancePoints, int defenderAlliancePoints)
        {
            var reward = CalculateAlliancePointRewardWithoutTax(attackerAlliancePoints, defenderAlliancePoints);

            var taxPercentage = (float) raidRewardConstant.TaxPortionPercentage/100;

            reward = Convert.ToInt32(reward*(1 - taxPercentage));
            return reward;
        }

        public static int CalculateAlliancePointRewardWithoutTax(int attackerAlliancePoints,
            int defenderAlliancePoints)
        {
            // A zero attacker total is treated as 1, so the ratio below becomes the defender total
            // and is capped at 1.
            if (attackerAlliancePoints == 0)
            {
                attackerAlliancePoints = 1;
            }

            if (defenderAlliancePoints == 0)
            {
                return 0;
            }

            var fixedPercentage = (float) raidRewardConstant.FixedPortionPercentage/100;

            float alliancePointToRewardRatio = 1;
            if (attackerAlliancePoints > 0)
            {
                alliancePointToRewardRatio = defenderAlliancePoints/(float) attackerAlliancePoints;
            }

            // The ratio is capped at 1 and then applied to the defender points. Attacker 2000,
            // defender 1000 and fixed 10% give 1000*0.5*0.1 = 50, and a 20% tax in
            // CalculateAlliancePointRewardWithTax leaves 40.
            var reward = Math.Min(1, alliancePointToRewardRatio);
            reward = defenderAlliancePoints*reward*fixedPercentage;

            var finalReward = Convert.ToInt32(reward);
            return finalReward;
        }
    }
}
