/*
 * Test helper that waits one second after Start, then installs a logger factory and a default
 * configuration. It spawns the event-attack progress screen through the UiSpawner and fills it
 * with a win, one tank casualty, a glowing medal, 100 credits and an empty claim callback.
 */
using System;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.UI
{
	public class EventAttackProgressUiMockup : MonoBehaviour
    {
		void Start()
		{
			Invoke("ShowMockup", 1f);
		}

		void ShowMockup()
		{
			InitializeConfig();

			var eventAttackProgressUi = SingletonMonoBehaviourSimple<UiSpawner>.Instance.Spawn<IEventAttackProgressUi>();

			var casualties = new []
			{
				new UnitCommon()
				{
					Type = (byte)UnitType.Tank
				},
			};

			var eventMedaltRewardData = new EventMedaltRewardData(EventMedalType.GLOWING, new[]
			{
				new RewardData(RewardType.Credit, 100),
			});

			eventAttackProgressUi.SetInfo(true, casualties, eventMedaltRewardData, () => {});
		}

		void InitializeConfig()
		{
			IxneBex.Logging.Common.LogManager.SetLoggerFactory(new Logging.UnityLoggerFactory());
			var config = new Common.Constants.Configuration();
			Common.Constants.Conf.SetConfiguration(config);
		}
	}
}
