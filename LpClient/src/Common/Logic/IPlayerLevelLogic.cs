/*
 * Decides whether an attack yields rewards from its level difference, and turns total XP into a
 * level.
 */
using Common.Enum;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace Common.Logic
{
    public interface IPlayerLevelLogic
    {
        bool CheckIfYieldsRewards(AttackType attackType, int levelDifference);
        int ResolveLevel(int totalXp);
    }
}
