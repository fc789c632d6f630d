/*
 * Decides which tutorial to start when this checker runs, and also checks what is being viewed.
 * The pending checkpoint selects the matching tutorial manager: AttackedBotsLab starts Prologue
 * and FinishedSecondOverseerAttack starts SecondOverseer. Separately, viewing an NPC of the
 * bots-lab subtype asks the dialog system for its first-time scouting dialog.
 */
using Common.Enum;
using Common.Tutorial;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.GameSystems.Campaign;
using LpClient.Tutorial;
using LpClient.Utility.Generic;

namespace LpClient.Tutorial.TutorialChecker
{
	public class ViewStateTutorialChecker : AbstractTutorialChecker
	{
		public GenericTutorialManager Prologue;
		public GenericTutorialManager SecondOverseer;

		protected override void ExecuteTutorial()
		{
			// With no pending checkpoint, or one not handled below, no tutorial is activated, but
			// the bots-lab dialog check still runs.
			if (NextCheckpoint.HasValue)
			{
				switch (NextCheckpoint.Value)
				{
					case TutorialCheckpoint.AttackedBotsLab:
						ActivateTutorial(Prologue);
						break;
					case TutorialCheckpoint.FinishedSecondOverseerAttack:
						ActivateTutorial(SecondOverseer);
						break;
				}
			}

			if (ClientCache.AttackCache.CurrentGalaxyObjectType == GalaxyObjectType.Npc &&
			    ClientCache.AttackCache.GalaxyObjectSubType == (byte) NpcSubType.BotsLab)
			{
				DialogSystem.Instance.ShowFirstTimeDialog("ScoutingBotsLabEvent");
			}
		}
	}
}
