/*
 * Keeps the client-side buildings of the base on screen, which means the data list, the spawned
 * Transform for each building and an index by Id. LoadBuildings either rebuilds every visual over
 * several frames or, when nothing relevant changed, only resets the health display on the existing
 * ones. Create, move, upgrade, speedup and instant-upgrade actions change the local BuildingCommon
 * first or in a callback, then fire game events that carry result callbacks. Damage, heal and
 * health updates are routed by Id to each visual's BuildingProperties. Buildings,
 * BuildingVisualMap and _buildingLookUp must stay in step, because id lookups index the visual map
 * directly.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Common;
using Common.Constants;
using Common.ExtensionMethods;
using Common.Logic;
using Common.Tutorial;
using CommonData;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using LpClient.Audio;
using LpClient.Combat.SocialAttack;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.GameEvents.InheritedGameEvents.BuildingEvents;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using LpClient.GameState;
using LpClient.LoadScene;
using LpClient.Metrics;
using LpClient.Network;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;
using ExtensionMethods = LpClient.Utility.GameObjectUtilsExtension;

#endregion

namespace LpClient.BuildingSystem.Building
{
	/// <summary>
	/// ExecuteInEditMode makes Unity run Awake, OnEnable and OnDisable in the editor too, so
	/// instance is also assigned outside play mode.
	/// </summary>
	[ExecuteInEditMode]
	public class BuildingManager : MonoBehaviour
	{
		#region Prefabs

		/// <summary>
		/// Spawned at the origin for BuildingBotsMiniHomeworld instead of going through the
		/// type-keyed prefab map.
		/// </summary>
		public Transform BotsPlanetPrefab;

		/// <summary>
		/// Parent of every spawned or newly created building visual, planets included.
		/// </summary>
		public Transform BuildingVisualContainer;

		/// <summary>
		/// Each entry needs a BuildingProperties component; its Type becomes the dictionary key, so
		/// two prefabs with the same Type make the lazy build throw on Add.
		/// </summary>
		public Transform[] BuildingVisualPrefabArray;

		private Dictionary<BuildingType, Transform> _buildingVisualPrefabs;

		/// <summary>
		/// Used for BuildingGladiatorUpgradeMachine unless the next tutorial checkpoint is
		/// AttackedBotsLab, when CompletedBotsLabPrefab is spawned instead.
		/// </summary>
		public Transform OverseerPlanetPrefab;

		public Transform PlanetPrefab;

		/// <summary>
		/// Holds the latest planet-style visual only between DisplayBuildingVisual assigning it and
		/// InitializePlanet reading it.
		/// </summary>
		private Transform _planetTransform;

		public Transform CompletedBotsLabPrefab;

		#endregion

		/// <summary>
		/// Reset to zero in OnEnable and reported as the value of the move-building metrics in
		/// OnDisable.
		/// </summary>
		private int _stationMoveCount;

		/// <summary>
		/// Replaced wholesale by LoadBuildings when a reload happens, and appended to by
		/// CreateBuildingFromVisual.
		/// </summary>
		public List<BuildingCommon> Buildings = new List<BuildingCommon>();

		/// <summary>
		/// One entry per displayed building. GetBuildingWithId assumes every key of _buildingLookUp
		/// is also a key here.
		/// </summary>
		public Dictionary<BuildingCommon, Transform> BuildingVisualMap = new Dictionary<BuildingCommon, Transform>();

		/// <summary>
		/// Id index over the same BuildingCommon objects that key BuildingVisualMap; cleared and
		/// refilled alongside it.
		/// </summary>
		private readonly Dictionary<Guid, BuildingCommon> _buildingLookUp = new Dictionary<Guid, BuildingCommon>();

		private SynchronousLoadingDisplayer _loading;

		public Dictionary<BuildingType, Transform> BuildingVisualPrefabs
		{
			get
			{
				// Built once on first access, so later edits to BuildingVisualPrefabArray are not
				// picked up.
				if (_buildingVisualPrefabs == null)
				{
					_buildingVisualPrefabs = new Dictionary<BuildingType, Transform>();
					for (var i = 0; i < BuildingVisualPrefabArray.Length; i++)
					{
						var type = BuildingVisualPrefabArray[i].GetComponent<BuildingProperties>().Type;
						// Adding through the property works because the backing field is already
						// assigned, so the getter returns it instead of rebuilding.
						BuildingVisualPrefabs.Add(type, BuildingVisualPrefabArray[i]);
					}
				}
				return _buildingVisualPrefabs;
			}
		}

		/// <summary>
		/// Assigned in both Awake and OnEnable, so the most recently enabled manager is the one
		/// returned.
		/// </summary>
		public static BuildingManager instance
		{
			get;
			private set;
		}

		/// <summary>
		/// Set when buildings are loaded, created or upgraded. OnFinishedBuildingConstruction
		/// clears it.
		/// </summary>
		public BuildingCommon CurrentUpgrading
		{
			get;
			private set;
		}

		/// <summary>
		/// Spawns the loading display on first use and reuses that instance afterwards.
		/// </summary>
		private SynchronousLoadingDisplayer Loading
		{
			get
			{
				if (_loading == null)
				{
					_loading = SingletonMonoBehaviourSimple<UiSpawner>.Instance.Spawn<SynchronousLoadingDisplayer>(true);
				}
				return _loading;
			}
		}

		private void Awake()
		{
			instance = this;
		}

		/// <summary>
		/// Starts edit-mode time tracking only in Build state with an alliance station selected.
		/// </summary>
		private void OnEnable()
		{
			instance = this;
			if (ClientCache.CurrentSelectedNewGalaxyObjectCommon != null
				&& GameStateManager.Instance.CurrentState() == GameState.GameState.Build)
			{
				switch ((GalaxyObjectType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type)
				{
					case GalaxyObjectType.AllianceStation:
					{
						_stationMoveCount = 0;
						TimeSpentMetric.SetAccessDate("buildingEditMode");
						break;
					}
				}
			}
		}

		/// <summary>
		/// Uses the same conditions as OnEnable, so nothing is logged if the state or selection
		/// changed while enabled.
		/// </summary>
		private void OnDisable()
		{
			if (ClientCache.CurrentSelectedNewGalaxyObjectCommon != null
				&& GameStateManager.Instance.CurrentState() == GameState.GameState.Build)
			{
				switch ((GalaxyObjectType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type)
				{
					case GalaxyObjectType.AllianceStation:
					{
						MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:moveBuilding", _stationMoveCount);
						MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:moveBuilding", _stationMoveCount);
						TimeSpentMetric.LogAllianceTimeSpent("buildingEditMode");
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns null for an unknown Id.
		/// </summary>
		public Transform GetBuildingWithId(Guid buildingId)
		{
			if (_buildingLookUp.ContainsKey(buildingId))
			{
				var buildingCommon = _buildingLookUp[buildingId];
				return BuildingVisualMap[buildingCommon];
			}

			return null;
		}

		/// <summary>
		/// The main building is resolved from the keys of the visual map, and its health is read
		/// from that visual's BuildingProperties.
		/// </summary>
		public int GetMainBuildingHealth()
		{
			var mainBuilding = MainBuildingResolver.GetMainBuilding(BuildingVisualMap.Keys.ToArray()) as BuildingCommon;
			var health = BuildingVisualMap[mainBuilding].GetComponent<BuildingProperties>().CurrentHealth;
			return health;
		}

		public void ForceKillMain()
		{
			var mainBuilding = MainBuildingResolver.GetMainBuilding(BuildingVisualMap.Keys.ToArray()) as BuildingCommon;
			BuildingVisualMap[mainBuilding].GetComponent<BuildingProperties>().ForceKill();
		}

		/// <summary>
		/// With checkIfNeedsLoading false, this always rebuilds. Example: the same three buildings
		/// passed again with unchanged level, state, upgrade flag and position, with the check on,
		/// take the else branch and only reset health.
		/// </summary>
		public void LoadBuildings(
			BuildingCommon[] buildings,
			Action onDone,
			bool checkIfNeedsLoading = false)
		{
			var needsLoading = !checkIfNeedsLoading || CheckIfNeedsLoading(buildings);
			if (needsLoading)
			{
				Buildings = new List<BuildingCommon>(buildings);
				foreach (var building in buildings)
				{
					// If several buildings are upgrading, the last one in the array becomes
					// CurrentUpgrading.
					if (building.IsUpgrading)
					{
						CurrentUpgrading = building;
					}
				}
				// onDone runs only when the coroutine ends, which can be several frames later.
				StartCoroutine(DisplayVisualsAsynchronously(onDone));
			}
			else
			{
				// Iterates the existing Buildings list, not the incoming array; here every
				// incoming building matched an existing Id with no relevant change.
				foreach (var building in Buildings)
				{
					var buildingVisual = BuildingVisualMap[building];
					var properties = buildingVisual.GetComponent<BuildingProperties>();
					properties.ResetHealth();
					properties.DisplayState(
						true,
						new EventBuildingDamageStateCommon
						{
							Id = building.Id,
							Damage = 0,
						});
				}
				// In this branch onDone runs synchronously, before LoadBuildings returns.
				onDone();
			}
		}

		/// <summary>
		/// Time-slices teardown and respawn. Once 20 ms of work has built up it yields one frame
		/// and restarts the stopwatch, so a large base spreads over several frames.
		/// </summary>
		IEnumerator DisplayVisualsAsynchronously(Action onDone)
		{
			var stopwatch = new Stopwatch();
			stopwatch.Start();
			// Destroying game objects during the loop does not alter the dictionary, which is only
			// cleared after the loop.
			foreach (var buildingVisual in BuildingVisualMap.Values)
			{
				if (buildingVisual != null)
				{
					Destroy(buildingVisual.gameObject);
				}
				if (stopwatch.ElapsedMilliseconds >= 20)
				{
					yield return null;
					stopwatch.Reset();
					stopwatch.Start();
				}
			}
			// Both maps are emptied only after all old visuals are destroyed, then refilled from
			// Buildings by DisplayBuildingVisual.
			BuildingVisualMap.Clear();
			_buildingLookUp.Clear();
			foreach (var buildingCommon in Buildings)
			{
				DisplayBuildingVisual(buildingCommon);
				if (stopwatch.ElapsedMilliseconds >= 20)
				{
					yield return null;
					stopwatch.Reset();
					stopwatch.Start();
				}
			}
			onDone();
		}

		/// <summary>
		/// Returns true at the first incoming building that is new or changed. Buildings that exist
		/// locally but are absent from the array never force a reload. Example: old {A, B} and new
		/// {A} with A unchanged gives false.
		/// </summary>
		public bool CheckIfNeedsLoading(BuildingCommon[] buildings)
		{
			foreach (var newBuilding in buildings)
			{
				var oldBuilding = Buildings.FirstOrDefault(b => b.Id == newBuilding.Id);
				if (oldBuilding != null)
				{
					if (NeedsUpdate(newBuilding, oldBuilding))
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only level, upgrade flag, position and State are compared, so other fields such as
		/// SquadNumber do not trigger a reload.
		/// </summary>
		private bool NeedsUpdate(BuildingCommon b, BuildingCommon b2)
		{
			return (b.Level != b2.Level ||
				   b.IsUpgrading != b2.IsUpgrading ||
				   b.PositionX != b2.PositionX ||
				   b.PositionY != b2.PositionY ||
				   b.State != b2.State);
		}

		/// <summary>
		/// Town hall, bots mini homeworld and gladiator upgrade machine are spawned as planets at
		/// the origin. All other types use their type prefab at the stored position.
		/// </summary>
		private void DisplayBuildingVisual(BuildingCommon buildingCommon)
		{
			var buildingType = (BuildingType)buildingCommon.Type;
			if (buildingType == BuildingType.BuildingTownHall)
			{
				_planetTransform = Instantiate(PlanetPrefab, Vector3.zero, Quaternion.identity);
				InitializePlanet(buildingCommon);
			}
			else if (buildingType == BuildingType.BuildingBotsMiniHomeworld)
			{
				_planetTransform = Instantiate(BotsPlanetPrefab, Vector3.zero, Quaternion.identity);
				InitializePlanet(buildingCommon);
			}
			else if (buildingType == BuildingType.BuildingGladiatorUpgradeMachine)
			{
				var checkpoint = ClientCache.CheckpointManager.GetNextCheckPoint();
				if (checkpoint != null && checkpoint.Value == TutorialCheckpoint.AttackedBotsLab)
				{
					_planetTransform = Instantiate(CompletedBotsLabPrefab, Vector3.zero, Quaternion.identity);
				}
				else
				{
					_planetTransform = Instantiate(OverseerPlanetPrefab, Vector3.zero, Quaternion.identity);
				}
				InitializePlanet(buildingCommon);
			}
			else
			{
				// Throws KeyNotFoundException for a type with no entry in
				// BuildingVisualPrefabArray.
				var visual = Instantiate(BuildingVisualPrefabs[(BuildingType)buildingCommon.Type], new Vector2(buildingCommon.PositionX, buildingCommon.PositionY), Quaternion.identity);
				visual.parent = BuildingVisualContainer;
				visual.GetComponent<BuildingProperties>().BuildingCommon = buildingCommon;
				visual.GetComponent<BuildingConstruction>().InitializeConstrutionState();
				// Only barracks show a squad number, and only when the presenter component is
				// present.
				if (buildingType == BuildingType.BuildingBarrack)
				{
					var barrackUnitPresenter = visual.GetComponent<BarrackUnitPresenter>();
					if (barrackUnitPresenter != null)
					{
						barrackUnitPresenter.UpdateSquadNumberText(buildingCommon.SquadNumber);
					}
				}
				BuildingVisualMap.Add(buildingCommon, visual);
			}
			// Every type gets a lookup entry; a repeated Id makes Add throw.
			_buildingLookUp.Add(buildingCommon.Id, buildingCommon);
		}

		/// <summary>
		/// Reads _planetTransform, so it must be called right after that field is assigned.
		/// </summary>
		private void InitializePlanet(BuildingCommon buildingCommon)
		{
			_planetTransform.GetComponent<BuildingProperties>().BuildingCommon = buildingCommon;
			_planetTransform.GetComponent<BuildingConstruction>().InitializeConstrutionState();
			_planetTransform.parent = BuildingVisualContainer;
			BuildingVisualMap.Add(buildingCommon, _planetTransform);
		}

		/// <summary>
		/// Linear search by reference over the visual map; returns null for a visual that was never
		/// registered.
		/// </summary>
		public BuildingCommon GetBuildingCommonFromVisual(Transform visual)
		{
			foreach (var buildingTransform in BuildingVisualMap)
			{
				if (buildingTransform.Value == visual)
				{
					return buildingTransform.Key;
				}
			}
			return null;
		}

		/// <summary>
		/// Turns a placed visual into a level-0 building that is already upgrading, and registers
		/// it in all three collections before any event fires. The gem path deducts the level-0
		/// cost and fires the gem event. The other path fires the confirm event, starts
		/// construction on the visual and reduces resources through CreateBuildingLogic.
		/// </summary>
		public void CreateBuildingFromVisual(Transform visual, bool spendGems)
		{
			var properties = visual.GetComponent<BuildingProperties>();
			var bc = Conf.Instance.GetBuildingConstant(properties.Type);

			var buildingId = SolveLocalBuildingId(properties.Type);
			// SquadNumber is carried over from the data the visual already held.
			var building = new BuildingCommon
			{
				Id = buildingId,
				Level = 0,
				PositionX = visual.position.x,
				PositionY = visual.position.y,
				Type = (byte)properties.Type,
				IsUpgrading = true,
				UpdateTimeStamp = ServerTime.UtcNow,
				LastGatheredTimeStamp = ServerTime.UtcNow,
				SquadNumber = properties.BuildingCommon.SquadNumber,
			};
			CurrentUpgrading = building;
			Buildings.Add(building);
			BuildingVisualMap.Add(building, visual);
			_buildingLookUp.Add(building.Id, building);

			visual.parent = BuildingVisualContainer;
			properties.BuildingCommon = building;
			SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.UpgradeStarted);
			if (spendGems)
			{
				var gem = GemCalculator.Instance.GetGemUpgradeUseGem(building, ClientCache.OwnPlayer);
				// The value returned by LoseResource is what the gem event receives as cost.
				var cost = ClientCache.OwnPlayer.LoseResource(bc.UpgradeCost[0]);
				Events.Fire(new BuildingCreateSpendGemEvent(building, gem, cost, AddBuildingOnSuccess));
			}
			else
			{
				Events.Fire(new BuildingCreateConfirmEvent(bc.UpgradeCost[0].ToResourceGroupCommon(), building, AddBuildingOnSuccess));
				var buildingConstruction = visual.GetComponent<BuildingConstruction>();
				buildingConstruction.StartConstruction();
				CreateBuildingLogic.ReducePlayerResources(ClientCache.OwnPlayer, building);
			}
		}

		/// <summary>
		/// Shared callback for both creation events. Only a successful result adds the building to
		/// the cached own buildings.
		/// </summary>
		private static void AddBuildingOnSuccess(bool success, BuildingCommon building)
		{
			if (success)
			{
				ClientCache.OwnBuildingManager.OwnBuildings.Add(building);
			}
		}

		public void CreateBuildingFromVisual(Transform visual)
		{
			CreateBuildingFromVisual(visual, false);
		}

		public void CreateBuildingSpendGemFromVisual(Transform visual)
		{
			CreateBuildingFromVisual(visual, true);
		}

		/// <summary>
		/// Before the player exists, a building type found in the initial layout gets a
		/// deterministic Id from its index there. Example: the first match at index 3 yields
		/// GuidGenerator.CreateGuidFromInt(3). Otherwise the Id is random.
		/// </summary>
		public static Guid SolveLocalBuildingId(BuildingType buildingType)
		{
			if (ClientCache.IsPlayerCreated)
			{
				return Guid.NewGuid();
			}
			var bl = Conf.Instance.InitialLayoutConstant.Buildings.FirstOrDefault(b => b.BuildingType == buildingType);
			if (bl == null)
			{
				return Guid.NewGuid();
			}
			return GuidGenerator.CreateGuidFromInt(Array.IndexOf(Conf.Instance.InitialLayoutConstant.Buildings, bl));
		}

		/// <summary>
		/// Clears CurrentUpgrading whichever building finished, then finalizes through
		/// BuildingConstructionLogic. It refreshes the visual's data if the building is registered
		/// and fires the finished event. For a town hall it also updates the planet-level metric
		/// dimension.
		/// </summary>
		public void OnFinishedBuildingConstruction(BuildingCommon building, DateTime finishTime)
		{
			CurrentUpgrading = null;
			BuildingConstructionLogic.FinalizeConstruction(ClientCache.OwnPlayer, building, finishTime);
			if (BuildingVisualMap.ContainsKey(building))
			{
				BuildingVisualMap[building].GetComponent<BuildingProperties>().BuildingCommon = building;
			}
			var pbfc = new PlayerBuildingFinishedConstructionEvent(building);
			Events.Fire(pbfc);
			if (building.Type == (byte)BuildingType.BuildingTownHall)
			{
				//Set the planet Level dimension......
				MetricsWrapper.SetPlanetLevelDimesion(ClientCache.OwnBuildingManager.Planet.Level);
			}
		}

		/// <summary>
		/// The visual's position is written into the data before branching on whether the selected
		/// galaxy object belongs to someone else.
		/// </summary>
		public void MoveBuilding(Transform buildingVisual, Action layoutChangedCallBack)
		{
			var building = GetBuildingCommonFromVisual(buildingVisual);

			building.PositionX = buildingVisual.position.x;
			building.PositionY = buildingVisual.position.y;
			if (ClientCache.CurrentSelectedNewGalaxyObjectCommon != null
				&& ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId != ClientCache.OwnPlayer.Id)
			{
				// Fires the station move event with a no-op result callback. Takes whether the
				// edit window is almost over.
				Action<bool> fireMoveStationBuilding =
				(isAlmostOver) =>
				{
					var isStation = ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type == (byte)GalaxyObjectType.AllianceStation;
					var sm = new StationBuildingMoveEvent(building, isStation, isAlmostOver, (success, b0) =>
						{}
					);
					Events.Fire(sm);
				};
				// The first callback fires the move when its flag is true. The second receives the
				// server's building list and reconciles it with the local layout.
				ClientCache.EditModeCache.CheckExpiration(
					ClientCache.CurrentSelectedNewGalaxyObjectCommon,
					ClientCache.CurrentSelectedGalaxyObjectAllianceId,
					(b) =>
					{
						if (b)
						{
							fireMoveStationBuilding(ClientCache.EditModeCache.IsAlmostOver);
						}
					},
					(stationBuildings) =>
					{
						// Shows loading and notifies the caller before any comparison or reload.
						Loading.SetState(true);
						layoutChangedCallBack();
						var buildingList = new List<BuildingCommon>(stationBuildings);
						// b is null if the moved building is not in the server list.
						var b = buildingList.FirstOrDefault(b1 => b1.Id == building.Id);
						if (b != null)
						{
							buildingList.Remove(b);
						}
						// The server copy is updated and the move sent only if the building exists
						// on the server and its new spot overlaps none of the other server
						// buildings.
						if (b != null && !BuildingPlacementLogic.IsOverlap(building, buildingList.ToArray()))
						{
							b.PositionX = building.PositionX;
							b.PositionY = building.PositionY;
							fireMoveStationBuilding(ClientCache.EditModeCache.IsAlmostOver);
						}
						// A skipped overlapping move leaves the local position different from the
						// server's, so the reload restores the server layout.
						if (CheckIfNeedsLoading(stationBuildings))
						{
							LoadBuildings(
								stationBuildings,
								() =>
								{
									Loading.SetState(false);
								});
						}
						else
						{
							Loading.SetState(false);
						}
					});
			}
			else
			{
				// Own-base move: the event is fired directly with a no-op callback.
				var bm = new BuildingMoveConfirmEvent(building, (success, building1) => {});
				if (BuildingHelpers.IsCollector((BuildingType)building.Type))
				{
					// A collector's accumulated amount is captured before the move, so the
					// relocation does not lose resources that were already gathered; the server
					// banks the same amount.
					var currentAmount = (int)CollectorCalculator.GetCurrentAccumulated(building, ServerTime.UtcNow);
					CollectorCalculator.Move(building, ServerTime.UtcNow, currentAmount);
					bm.AmountInHold = currentAmount;
				}
				Events.Fire(bm);
			}
		}

		/// <summary>
		/// Applies the upgrade locally first, then fires the event. Cost is indexed by the current
		/// level, so a level-2 building pays UpgradeCost[2].
		/// </summary>
		public void UpgradeBuilding(Transform buildingVisual)
		{
			var building = GetBuildingCommonFromVisual(buildingVisual);
			var bc = Conf.Instance.GetBuildingConstant(building.Type);
			CurrentUpgrading = building;
			building.IsUpgrading = true;
			building.UpdateTimeStamp = ServerTime.UtcNow;

			var buildingConstruction = buildingVisual.GetComponent<BuildingConstruction>();
			buildingConstruction.StartConstruction();
			var cost = bc.UpgradeCost[building.Level];
			ClientCache.OwnPlayer.LoseResource(cost);
			Events.Fire(new BuildingUpgradeConfirmEvent(building, cost.ToResourceGroupCommon(), (success, building1) => {}));
			SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.UpgradeStarted);
		}

		/// <summary>
		/// Unlike UpgradeBuilding, the upgrade flag, timestamp, construction start and resource
		/// loss all happen inside the event callback.
		/// </summary>
		public void UseGemUpgradeBuilding(Transform buildingVisual, int gemAmount)
		{
			var building = GetBuildingCommonFromVisual(buildingVisual);
			var bc = Conf.Instance.GetBuildingConstant(building.Type);
			CurrentUpgrading = building;
			var cost = bc.UpgradeCost[building.Level];
			Events.Fire(new BuildingUpgradeUseGemEvent(building, gemAmount, cost.ToResourceGroupCommon(), (success, building1) =>
			{
				building.IsUpgrading = true;
				building.UpdateTimeStamp = ServerTime.UtcNow;

				var buildingConstruction = buildingVisual.GetComponent<BuildingConstruction>();
				buildingConstruction.StartConstruction();
				ClientCache.OwnPlayer.LoseResource(cost);
				SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.UpgradeStarted);
			}));
		}

		public void InstantUpgradeBuilding(Transform buildingVisual, int gemAmount)
		{
			var data = GetBuildingCommonFromVisual(buildingVisual);
			var instantUpgradeTime = ServerTime.UtcNow;
			// The finish time is captured before firing, so the event and the local finalization
			// use the same timestamp; the sound plays immediately.
			var u = new BuildingUpgradeInstantEvent(data, instantUpgradeTime, gemAmount, (success, building1) => {
				OnFinishedBuildingConstruction(data, instantUpgradeTime);
			});
			Events.Fire(u);
			SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.UpgradeFinishedSpeedup);
		}

		public void SpeedupUpgradeBuilding(Transform buildingVisual, DateTime timestamp, int gemCost)
		{
			var building = GetBuildingCommonFromVisual(buildingVisual);
			// Finalizes with the caller's timestamp once the speedup event calls back.
			var sp = new BuildingSpeedUpEvent(building, timestamp, gemCost, (success, building1) => OnFinishedBuildingConstruction(building, timestamp));
			Events.Fire(sp);
			SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.UpgradeFinishedSpeedup);
		}

		/// <summary>
		/// Counts from ClientCache.OwnBuildings rather than Buildings, so it reflects the player's
		/// own base even while another layout is displayed.
		/// </summary>
		public int GetOwnBuildingCount(BuildingType type)
		{
			var count = 0;
			foreach (var building in ClientCache.OwnBuildings)
			{
				if (building.Type == (int)type)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// States whose Id has no visual are skipped.
		/// </summary>
		public void ApplyDamageState(bool isInitializing, EventBuildingDamageStateCommon[] stateCommons)
		{
			foreach (var stateCommon in stateCommons)
			{
				var buildingTransform = GetBuildingWithId(stateCommon.Id);
				if (buildingTransform != null)
				{
					var properties = buildingTransform.GetComponent<BuildingProperties>();
					properties.DisplayState(isInitializing, stateCommon);
				}
			}
		}

		public void AddExternalDamage(Guid buildingId, int damage)
		{
			var buildingTransform = GetBuildingWithId(buildingId);
			if (buildingTransform != null)
			{
				var properties = buildingTransform.GetComponent<BuildingProperties>();
				properties.AddExternalDamage(damage);
			}
		}

		public void ApplyHealData(StationBuildingHealDataCommon[] healDatas)
		{
			// A null array skips the heal drone update as well.
			if (healDatas != null)
			{
				foreach (var healData in healDatas)
				{
					var buildingId = healData.StationBuildingHeal.BuildingId;
					var buildingTransform = GetBuildingWithId(buildingId);
					if (buildingTransform != null)
					{
						var properties = buildingTransform.GetComponent<BuildingProperties>();
						properties.DisplayState(healData);
					}
				}
				HealDroneManager.Instance.UpdateHealDrones(healDatas);
				HealDroneManager.Instance.CheckIfEnded();
			}
		}

		public void ApplyHealthStates(bool isInitialize, BuildingHealthStateCommon[] healthStates)
		{
			if (healthStates != null)
			{
				foreach (var healthState in healthStates)
				{
					var buildingTransform = GetBuildingWithId(healthState.Id);
					if (buildingTransform != null)
					{
						var properties = buildingTransform.GetComponent<BuildingProperties>();
						properties.DisplayState(isInitialize, healthState);
					}
				}
			}
		}

		/// <summary>
		/// Same reset as LoadBuildings' no-reload branch, applied to every mapped visual.
		/// </summary>
		public void InitializeBuildingHealthsWhenNotRefresheing()
		{
			foreach (var pair in BuildingVisualMap)
			{
				var properties = pair.Value.GetComponent<BuildingProperties>();
				properties.DisplayState(
					true,
					new EventBuildingDamageStateCommon
					{
						Id = pair.Key.Id,
						Damage = 0,
					});
			}
		}

		public BuildingCommon GetBuilding(Guid id)
		{
			if (_buildingLookUp.ContainsKey(id))
			{
				return _buildingLookUp[id];
			}
			return null;
		}

		/// <summary>
		/// Only town hall and bots mini homeworld are special-cased here; the gladiator upgrade
		/// machine goes through the type map.
		/// </summary>
		public Transform GetPrefab(BuildingType type)
		{
			if (type == BuildingType.BuildingTownHall)
				return PlanetPrefab;
			if (type == BuildingType.BuildingBotsMiniHomeworld)
				return BotsPlanetPrefab;
			return BuildingVisualPrefabs[type];
		}
	}
}
