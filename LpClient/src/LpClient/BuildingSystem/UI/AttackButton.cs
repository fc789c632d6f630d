/*
 * Shows the attack cost on a button and raises OnPressed when the button is pressed. The cost
 * comes from a table indexed by player level, with a separate event table for treasure maps. A
 * free-cost text replaces it when the next tutorial checkpoint is the bots lab attack.
 */
using Common.Constants;
using Common.Constants.Event;
using Common.Tutorial;
using CommonData.SharedDataInterfaces;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.Network;
using LpClient.Player;
using UnityEngine;

namespace LpClient.BuildingSystem.UI
{
    public class AttackButton : MonoBehaviour
    {
        /// <summary>
        /// Starts with an empty handler, so invoking it never needs a null check.
        /// </summary>
        public event System.Action OnPressed = () => { };
        public UILabel AttackCostLabel;
        private int _attackCost
        {
            get
            {
                if (ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type == (int)CommonData.TypeEnums.GalaxyObjectType.TreasureMap)
                {
                    EventConstant e_constant = Conf.Instance.EventConstant;
                    // The player's level is used directly as the index: level 5 reads entry 5 of
                    // the table.
                    int attackCost = e_constant.AttackCostForPlayerLevel[ClientCache.OwnPlayer.Level];
                    return attackCost;
                }
                else
                {
                    CombatConstant constant = Conf.Instance.CombatConstant;
                    int attackCost = constant.AttackCostForPlayerLevel[ClientCache.OwnPlayer.Level];
                    return attackCost;
                }
            }
        }

        private void OnEnable()
        {
            TutorialCheckpoint? nextCheckPoint = ClientCache.CheckpointManager.GetNextCheckPoint();
            if (nextCheckPoint.HasValue && nextCheckPoint.Value == TutorialCheckpoint.AttackedBotsLab)
            {
                AttackCostLabel.text = LocalizationManager.Instance.UITexts.ScoutAttackButtonFreeCost;
            }
            else
            {
                // The label is set only on enable, so it does not follow level changes while it is
                // shown.
                AttackCostLabel.text = _attackCost.ToString("0");
            }
        }

        public void AttackButtonPress()
        {
            OnPressed();
        }

    }
}
