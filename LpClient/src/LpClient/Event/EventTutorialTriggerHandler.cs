/*
 * Schedules scripted events for a tutorial attack. When Handle receives a trigger, each configured
 * player-joined toast with that trigger is started as a coroutine, and so is each building damage
 * entry with that trigger. Each coroutine waits its configured delay and then acts. StartAttack
 * stores the combat building manager that damage goes to, and EndAttack clears it and stops
 * pending coroutines so delayed actions don't fire after the attack. With no stored manager,
 * damage goes to the global building manager instead.
 */
using System;
using System.Collections;
using System.Linq;
using Combat;
using Common;
using Common.Constants;
using Common.Constants.Event;
using Common.Enum;
using Common.Localization;
using Common.Logic;
using LpClient.GUI.Toast;
using LpClient.Localization;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Event
{
    public class EventTutorialTriggerHandler : MonoBehaviour
    {
        private CombatBuildingManager _combatBuildingManager;

        public static EventTutorialTriggerHandler Instance { get; private set; }

        private void Awake()
        {
            // The static Instance points at whichever handler ran Awake most recently.
            Instance = this;
        }

        public void StartAttack(CombatBuildingManager combatBuildingManager)
        {
            _combatBuildingManager = combatBuildingManager;
        }

        public void EndAttack()
        {
            _combatBuildingManager = null;
            // Cancels every delayed toast and damage still waiting from Handle; without this they
            // would still fire, and damage would fall through to the global building manager
            // because the field is now null.
            StopAllCoroutines();
        }

        public void Handle(EventTutorialTriggerEvent triggerType)
        {
            EventTutorialConstant eventTutorial = Common.Constants.Conf.Instance.EventTutorialConstant;

            // PlayerJoinedMessages
            var toastTriggers = eventTutorial.PlayerJoinedMessages.Where(t => t.TriggerEvent == triggerType);
            foreach (var toastTrigger in toastTriggers)
            {
                var constant = toastTrigger;
                StartCoroutine(CallActionAfterSeconds(constant.SecondsFromTrigger, () => { ShowToast(constant.PlayerName); }));
            }

            // Do Damages
            for (var i = 0; i < eventTutorial.Buildings.Length; i++)
            {
                var building = eventTutorial.Buildings[i];
                // Buildings with no damage entries are skipped, but the index still advances, so
                // ids stay tied to array positions.
                if (building.OtherPlayerDamages != null)
                {
                    var damageTriggers = building.OtherPlayerDamages.Where(o => o.TriggerEvent == triggerType);
                    // The building id comes from the array index, so entry 0 maps to
                    // GuidGenerator.CreateGuidFromInt(0); reordering Buildings changes which
                    // building takes the damage.
                    var buildingId = GuidGenerator.CreateGuidFromInt(i);
                    foreach (var damageTrigger in damageTriggers)
                    {
                        var constant = damageTrigger;
                        StartCoroutine(CallActionAfterSeconds(constant.SecondsFromTrigger, () => { DoDamage(buildingId, constant.DamageAmount); }));
                    }
                }
            }
        }

        private IEnumerator CallActionAfterSeconds(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action.Invoke();
        }

        private void ShowToast(string playerName)
        {
            ToastLocalizationData toastLocalization = LocalizationManager.Instance.GetToastLocalizationData(ToastType.PlayerJoinAttack);
            var message = StringLogic.ProcessConstantString(toastLocalization.Message, new()
            {
                { "PlayerName", playerName },
            });
            Toaster.Instance.CreateNotificationToast(message, Color.green);
        }

        private void DoDamage(Guid buildingId, int damage)
        {
            if (_combatBuildingManager != null)
            {
                _combatBuildingManager.AddExternalDamage(buildingId, damage);
            }
            else
            {
                // For map rendering testing
                LpClient.BuildingSystem.Building.BuildingManager.instance.AddExternalDamage(buildingId, damage);
            }
        }
    }
}
