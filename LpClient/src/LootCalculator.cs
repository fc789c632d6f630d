/*
 * Computes resource loot from configuration in Conf.Instance. It covers income accrued on a
 * captured planet since it was last redeemed, a random single-resource capture reward, battle loot
 * taken from a defender's stock above vault protection, and bot rewards scaled by preference and
 * difficulty. Battle and bot loot both pass through ResourceLogic.RemoveLockedResources as their
 * last step.
 */
using UnityEngine;
using System;
using System.Linq;
using Common;
using Common.Constants;
using Common.Logic;
using CommonData.TypeEnums;
using CommonData.SharedDataInterfaces;

public static class LootCalculator {

    public static int GetLootFromCaptured(ICapturedData captured, DateTime redeemTime, DateTime lastRedeemTime) {

        // Counting from the later of capture and last redeem keeps already-redeemed time from
        // paying out twice.
        var captureTime = captured.CaptureTime >= lastRedeemTime ? captured.CaptureTime : lastRedeemTime;
        var redeemSeconds = (int)(redeemTime - captureTime).TotalSeconds;
        
        var loot = Conf.Instance.LootSystemConstant;
        // Fraction of the capture duration, given in hours, that has elapsed. Example: a duration
        // of 2 h is 7200 s; 1800 s elapsed gives 0.25, and CaptureLoot 400 yields 100. The
        // fraction is not capped, so redeeming after the duration pays more than CaptureLoot, and
        // an earlier redeemTime gives a negative value.
        float captureTimePercent = redeemSeconds / (loot.CaptureDuration * 60f * 60f);
        // Convert.ToInt32 rounds to nearest, with halves to even, rather than truncating.
        return Convert.ToInt32(captured.CaptureLoot * captureTimePercent);
    }

    /// <summary>
    /// Indexed by the target's level. The check throws when that level's Plastic, Alloy and Exo are
    /// all zero, since GetCaptureLoot loops until it draws a non-zero amount.
    /// </summary>
    public static LootData GetPlayerCaptureLoot(int targetPlayerLevel, int planetLevel) {
        var captureLootConst = Conf.Instance.PlayerCaptureLootConstants[targetPlayerLevel];
        CheckCaptureLootConstant(captureLootConst, AttackType.Player, targetPlayerLevel);
        return GetCaptureLoot(captureLootConst, planetLevel);
    }

    public static LootData GetBotsCaptureLoot(int targetBotsLevel, int planetLevel) {
        var captureLootConst = Conf.Instance.BotsCaptureLootConstants[targetBotsLevel];
        CheckCaptureLootConstant(captureLootConst, AttackType.Bots, targetBotsLevel);
        return GetCaptureLoot(captureLootConst, planetLevel);
    }

    /// <summary>
    /// Draws a loot type uniformly from 0 to Credit and redraws while the planet is below that
    /// type's unlock level or the drawn amount is zero. Only Plastic, Alloy and Exo set an amount,
    /// so any other draw, Credit included, repeats.
    /// </summary>
    private static LootData GetCaptureLoot(ResourceGroupConstant captureLootConst, int planetLevel) {
        var rnd = new System.Random();
        int chosenLootAmount = 0;
        LootShipType? chosenLootType = null;
        while (chosenLootAmount == 0) {
            // The resources' loot ship types are the values 0 to Credit; the others have no unlock level.
            int chosenTypeIndex = rnd.Next(0, (int)LootShipType.Credit + 1);
            chosenLootType = (LootShipType)chosenTypeIndex;
            var resourceUnlockLevel = LevelLimitLogic.SolveResourceUnlockLevel(chosenLootType.Value);
            if (planetLevel < resourceUnlockLevel) {
                continue;
            }
            switch (chosenLootType.Value) {
                case LootShipType.Plastic:
                    chosenLootAmount = captureLootConst.Plastic;
                    break;
                case LootShipType.Alloy:
                    chosenLootAmount = captureLootConst.Alloy;
                    break;
                case LootShipType.Exo:
                    chosenLootAmount = captureLootConst.Exo;
                    break;
            }
        }
        return new LootData() {LootAmount = chosenLootAmount, LootType = chosenLootType.Value};
    }

    private static void CheckCaptureLootConstant(ResourceGroupConstant captureLootConst, AttackType attackType, int level) {
        if (captureLootConst.Alloy == 0 && captureLootConst.Exo == 0 && captureLootConst.Plastic == 0) {
            throw new Exception("All capture loot values are 0 for " + attackType + ", at level " + level);
        }
    }

    public static ResourceGroupConstant GetTotalLoot(IPlayerData attacker, IPlayerData defender, IBuildingData[] defenderBuildings, int planetLevel) {
        var calc = new PlayerLevelLogic();
        var attackerLevel = calc.ResolveLevel(attacker.TotalXP);
        var defenderLevel = calc.ResolveLevel(defender.TotalXP);
        return GetTotalLoot(defender, defenderBuildings, planetLevel, attackerLevel, defenderLevel);
    }

    public static ResourceGroupConstant GetTotalLoot(IPlayerData defender, IBuildingData[] defenderBuildings, int planetLevel, int attackerLevel, int defenderLevel) {
        var vaultConst = Conf.Instance.GetBuildingConstant(BuildingType.Vault);
        // Every vault adds the percentage and capacity for its own level, so protection grows with
        // each vault.
        var vaults = defenderBuildings.Where(b => b.Type == (int)BuildingType.Vault);

        var lootLimit = new ResourceGroupConstant();
        float vaultPercentage = 0;
        foreach (var vault in vaults) {
            vaultPercentage += vaultConst.VaultPercentage[vault.Level];
            lootLimit += (IResourceGroup)vaultConst.VaultCapacity[vault.Level];
        }
        // Scales loot by how far the attacker outranks the defender; see GetMultiplier.
        float vaultlootMultiplier = GetMultiplier(attackerLevel, defenderLevel);

        int defenderCredit = defender.Credit;
        int defenderPlastic = defender.Plastic;
        int defenderAlloy = defender.Alloy;
        int defenderExo = defender.Exo;

        var loot = new ResourceGroupConstant() {
            Credit = GetResourceReward(defenderCredit, lootLimit.Credit, vaultPercentage, vaultlootMultiplier),
            Plastic = GetResourceReward(defenderPlastic, lootLimit.Plastic, vaultPercentage, vaultlootMultiplier),
            Alloy = GetResourceReward(defenderAlloy, lootLimit.Alloy, vaultPercentage, vaultlootMultiplier),
            Exo = GetResourceReward(defenderExo, lootLimit.Exo, vaultPercentage, vaultlootMultiplier),
        };
        // Applied last so locked resources are removed from the final amounts.
        loot = (ResourceGroupConstant)ResourceLogic.RemoveLockedResources(loot, planetLevel);

        return loot;
    }

    /// <summary>
    /// Stock up to vaultCapacity is protected, plus vaultPercentage percent of the excess; the rest
    /// is scaled and floored. Example: 10000 stock, capacity 2000 and 20 percent give 10000 - 1600
    /// - 2000 = 6400, and a 0.5 multiplier makes 3200. With 1500 stock the sum is -400, clamped to
    /// 0.
    /// </summary>
    private static int GetResourceReward(int resourceAmount, int vaultCapacity, float vaultPercentage, float multiplier) {
        float loot = Math.Max(0, resourceAmount - (resourceAmount - vaultCapacity) * vaultPercentage / 100 - vaultCapacity);
        return (int)Math.Floor(loot * multiplier);
    }

    /// <summary>
    /// Starts from the base reward for the bot level and multiplies each preferred resource by its
    /// preference multiplier. It then scales the whole group by the difficulty multiplier, which
    /// defaults to 1 when no entry matches the difficulty.
    /// </summary>
    public static ResourceGroupConstant GetTotalLootFromBots(BotsLayoutConstant botsLayout, int planetLevel) {
        var constant = Conf.Instance.BotsConstant;
        
        var botsDifficulty = botsLayout.Difficulty;
        var loot = new ResourceGroupConstant() {
            Credit = constant.BaseRewards[botsLayout.BotLevel].Credit,
            Plastic = constant.BaseRewards[botsLayout.BotLevel].Plastic,
            Alloy = constant.BaseRewards[botsLayout.BotLevel].Alloy,
            Exo = constant.BaseRewards[botsLayout.BotLevel].Exo
        };
        
        float difficultyMultiplier = 1f;
        var diffModifierConst = System.Linq.Enumerable.FirstOrDefault(constant.BotsDifficultyMultipliers, b => b.Difficulty == botsDifficulty);
        if (diffModifierConst != null) {
            difficultyMultiplier = diffModifierConst.Multiplier;
        }
        
        loot.Credit = botsLayout.CreditPreferred ? SolvePreferredResourceAmount(RewardType.Credit, loot.Credit) : loot.Credit;
        loot.Plastic = botsLayout.PlasticPreferred ? SolvePreferredResourceAmount(RewardType.Plastic, loot.Plastic) : loot.Plastic;
        loot.Alloy = botsLayout.AlloyPreferred ? SolvePreferredResourceAmount(RewardType.Alloy, loot.Alloy) : loot.Alloy;
        loot.Exo = botsLayout.ExoPreferred ? SolvePreferredResourceAmount(RewardType.Exo, loot.Exo) : loot.Exo;
        loot *= difficultyMultiplier;
        loot = (ResourceGroupConstant)ResourceLogic.RemoveLockedResources(loot, planetLevel);
        return loot;
    }

    /// <summary>
    /// Uses the first multiplier entry for the reward type and rounds with Convert.ToInt32; with no
    /// entry the amount is unchanged. Example: 300 with multiplier 1.5 gives 450.
    /// </summary>
    private static int SolvePreferredResourceAmount(RewardType rewardType, int originalAmount) {
        var constant = Conf.Instance.BotsConstant;
        var modifier = System.Linq.Enumerable.FirstOrDefault(constant.BotsRewardPreferenceMultipliers, b => b.RewardType == rewardType);

        if (modifier != null) {
            originalAmount = Convert.ToInt32(originalAmount * modifier.Multiplier);
        }
        
        return originalAmount;
    }

    /// <summary>
    /// The index is the level gap clamped to the table. With five multipliers, a gap of 2 uses
    /// index 2, a gap of 9 uses index 4, and an attacker below the defender uses index 0.
    /// </summary>
    private static float GetMultiplier(int attackerLevel, int defenderLevel) {
        int index = Clamp(attackerLevel - defenderLevel, 0, Conf.Instance.LootSystemConstant.LootMultipliers.Length - 1);
        return Conf.Instance.LootSystemConstant.LootMultipliers[index];
    }

    private static int Clamp(int value, int min, int max) {
        return value < min ? min : (value > max ? max : value);
    }
}
