/*
 * Shows a station building as intact or destroyed from its stored health state, but only outside
 * the Attack game state. Components are fetched from the parent object on each call until they are
 * found. Outposts are marked captured through OutpostComponent; other buildings swap their graphic
 * for BrokenSprite.
 */
using Common.Constants;
using LpClient.BuildingSystem.Building;
using LpClient.Combat.Buildings;
using LpClient.Combat.Health;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Utility;
using LpClient.WorldSpaceUI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LpClient.AllianceStation
{
	public class StationBuildingHealthDisplayController : MonoBehaviour
	{
		public ProgressBar HealthBar;
		public ProgressBar HealingBrokenBar;
		public Transform HealStartedEffect;
		public Transform BrokenSprite;
		public GameObject HealingDronePrefab;
		public Vector3[] DronePosOffsets;
		public BuildingProperties Properties { get; set; }
		private OutpostComponent _outpost;
		private HealthComponent _healthComponent;
		private global::Combat.Health _health;
		public static float DEAD_ZONE = 0.0001f;


		public void DisplayData()
		{
			if (_outpost == null)
			{
				_outpost = transform.parent.GetComponent<OutpostComponent>();
			}

			if (_healthComponent == null)
			{
				_healthComponent = transform.parent.GetComponent<HealthComponent>();
			}

			if (Properties != null && Properties.HealthState != null && GameStateManager.Instance.CurrentState() != GameState.GameState.Attack)
			{
				// display building state
				float percentRemainHealth = (float) (Properties.MaxHealth - Properties.HealthState.Damage) / Properties.MaxHealth;
				bool isDestroyed = percentRemainHealth < DEAD_ZONE || Properties.HealthState.IsDestroyed;

				if(_healthComponent != null && _health == null)
				{
					_health = new global::Combat.Health(_healthComponent, Properties.BuildingCommon.Id);
				}

				if (_outpost != null)
				{
					// The outpost is shown as enemy when the selected galaxy object belongs to an
					// alliance other than the local player's.
					bool isEnemy = ClientCache.CurrentSelectedGalaxyObjectAllianceId != ClientCache.OwnPlayer.AllianceId;
					_outpost.SetAsCaptured(isDestroyed, isEnemy);
				}
				else
				{
					Properties.BuildingGraphic.SetState(!isDestroyed);
					BrokenSprite.SetState(isDestroyed);
				}
			}
		}
	}
}
