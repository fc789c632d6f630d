/*
 * Debug panel whose restart button reruns the attack test. It passes an empty building list to
 * BuildingManager, ends the StartAttackTest run, waits one frame and initializes the test again.
 */
using UnityEngine;
using System.Collections;
using LpClient.BuildingSystem.Building;
using LpClient.Combat;
using LpClient.Combat.DebugAndTest;

namespace LpClient.Combat.UI
{
	public class DebugRestartUi : MonoBehaviour
	{
		public GenericButton RestartButton;

		private void OnEnable()
		{
			// Subscribes on each enable and unsubscribes on disable, so one press restarts once.
			RestartButton.OnButtonPressed += HandleRestartButton;
		}

		private void OnDisable()
		{
			RestartButton.OnButtonPressed -= HandleRestartButton;
		}

		private void HandleRestartButton()
		{
			// The coroutine runs on StartAttackTest's component, so disabling this panel during
			// the restart does not stop it.
			StartAttackTest.Instance.StartCoroutine(RestartGame());
		}

		private IEnumerator RestartGame()
		{
			// Passes an empty building array with a no-op callback before End is called.
			BuildingManager.instance.LoadBuildings(new CommonData.EntityCommons.BuildingCommon[0], () =>
			{

			}, false);
			StartAttackTest.Instance.End();
			yield return null;
			StartAttackTest.Instance.Initialize();
		}
	}
}
