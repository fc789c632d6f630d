/*
 * Fills an event attack result view with the outcome, casualties and medal reward, plus a callback
 * for claiming.
 */
using System;
using CommonData;
using CommonData.EntityCommons;

namespace LpClient.Combat.UI
{
    public interface IEventAttackProgressUi
    {
        void SetInfo(
            bool attackerWon, 
            UnitCommon[] casualties, 
            EventMedaltRewardData eventMedalRewardData, 
            Action claimCallBack);
    }
}
