// Part of the game-server stand-in: the campaign. An attack on the overseer of the player's campaign
// step (its layout, which the client attacks as the step's overseer) that is won moves the player on to
// the next step, as the client's campaign rules read the steps, and wins the step's chest, which the
// player opens with RedeemChest (GameServerStandIn.Rewards.cs).
using System;
using System.Collections.Generic;
using Common.Constants.Campaign.Enum;
using Common.Logic;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        // The started attacks on the campaign step's overseer.
        readonly HashSet<Guid> _overseerAttacks = new HashSet<Guid>();

        partial void RegisterCampaignOperations()
        {
            var startBotsAttack = _operations[MessageSubCode.StartBotsAttack];
            _operations[MessageSubCode.StartBotsAttack] = r =>
            {
                var start = (AiAttackStartCommon)startBotsAttack(r);
                var step = CampaignStepLogic.GetCampaignStepConstant(CurrentCampaignStep());
                if ((bool)r.Parameters[(byte)ParameterCode.IsOverseer] && step.TargetType == CampaignTargetType.Overseer && (string)r.Parameters[(byte)ParameterCode.LayoutId] == step.OverseerTarget.Layout.Id)
                {
                    _overseerAttacks.Add(start.AttackId);
                }
                return start;
            };
            var endAiBattle = _operations[MessageSubCode.EndAiBattle];
            _operations[MessageSubCode.EndAiBattle] = r =>
            {
                var result = (EndAiAttackResultCommon)endAiBattle(r);
                if (_overseerAttacks.Remove((Guid)r.Parameters[(byte)ParameterCode.AttackId]) && (bool)r.Parameters[(byte)ParameterCode.AttackerWon])
                {
                    var step = CampaignStepLogic.GetCampaignStepConstant(CurrentCampaignStep());
                    result.OverseerChest = new ChestCommon { ChestId = Guid.NewGuid(), ChestType = step.OverseerTarget.Reward, PlanetLevel = PlanetLevel() };
                    _chests.Add(result.OverseerChest);
                    _state.Player.CurrentCampaignStep = CampaignStepLogic.GetNextCampaignStepConstant(step.StepId).StepId;
                }
                return result;
            };
        }

        // The player's campaign step as the client reads it: a created player's step 0 is the one after it.
        int CurrentCampaignStep()
        {
            var step = _state.Player.CurrentCampaignStep;
            return step == 0 ? CampaignStepLogic.GetCampaignStepConstant(0).NextStepId : step;
        }
    }
}
