/*
 * Message step that starts a SoftBotsSearch map search on enable instead of calling base.OnEnable.
 * When results arrive, it shows the bots introduction dialog. If a target was found, the first one
 * goes to MapSoftBotsTutorialModule and the step proceeds once the characters are done. If none
 * was found, the whole tutorial is aborted.
 */
using System.Collections.Generic;
using System.Linq;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GalaxyMap.SearchSystem.SearchType;
using LpClient.GameSystems.Campaign;
using LpClient.Utility.Generic;
using UnityEngine;
using MapTarget = LpClient.GalaxyMap.SearchSystem.MapTarget;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_IntroduceBots : MessageStep
    {
        protected override void OnEnable()
        {
            SingletonMonoBehaviourSimple<MapSearchManager>.Instance.StartSearch("SoftBotsSearch", typeof(SoftBotsSearch), (List<MapTarget> foundTargetsList) =>
            {
                // Shown before the result is checked, so it also appears when nothing was found.
                SingletonMonoBehaviourSimple<DialogSystem>.Instance.ShowFirstTimeDialog("BotsIntroduction");

                // Only the first found target is used.
                MapTarget firstBotsTarget = foundTargetsList.FirstOrDefault();

                if (firstBotsTarget != null)
                {
                    TutorialManager.GetComponent<TutorialModules.MapSoftBotsTutorialModule>().SetBotsTarget(firstBotsTarget);
                    StartCoroutine(ProceedOnceCharactersAreDone());
                }
                else
                {
                    TutorialManager.AbortTutorial("Bots could not be found. Shutting down this tutorial");
                }
            });
        }
    }
}
