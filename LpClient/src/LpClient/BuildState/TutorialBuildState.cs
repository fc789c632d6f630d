/*
 * Creates the own player's starting buildings for a tutorial step locally, with no request. The
 * next checkpoint picks a layout and an id rule. Each layout entry becomes a BuildingCommon owned
 * by the own player, and the list goes to the own building manager. Initialize then selects the
 * own player and calls onDone synchronously.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using Common.Tutorial;
using LpClient.Player;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;

namespace LpClient.BuildState
{
	public class TutorialBuildState : BuildStateBase
	{
		private readonly OwnBuildingManager _ownBuildingManager;
		private readonly TutorialCheckpoint _nextCheckpoint;

		public TutorialBuildState(OwnBuildingManager ownBuildingManager,
			TutorialCheckpoint tutorialNextCheckpoint)
		{
			_ownBuildingManager = ownBuildingManager;
			_nextCheckpoint = tutorialNextCheckpoint;
		}

		public override void Initialize(Action onDone)
		{
			var playerCommon = ClientCache.OwnPlayer.GetData();
			var buildings = new List<BuildingCommon>();

			BuildingLayoutConstant[] buildingsToCreate;
			Func<BuildingType, Guid> buildingIdSolver;

			// Both prologue checkpoints use the configured prologue layout with fresh random ids.
			if (_nextCheckpoint == TutorialCheckpoint.ShowedOriginalPlanet || _nextCheckpoint == TutorialCheckpoint.BotsTookOver)
			{
				buildingsToCreate = Conf.Instance.TutorialConstant.ProloguePlayerBuildings;
				buildingIdSolver = b => Guid.NewGuid();
			}
			else if (_nextCheckpoint == TutorialCheckpoint.SettledOnNewPlanet)
			{
				// After settling, a single level 1 command center is created.
				buildingsToCreate = new[] { new BuildingLayoutConstant { BuildingType = BuildingType.CommandCenter, Level = 1 } };
				buildingIdSolver = b => Guid.NewGuid();
			}
			else
			{
				buildingsToCreate = Conf.Instance.TutorialConstant.InitialBuildings;
				// Every other checkpoint uses the initial layout, with ids that
				// BuildingManager.SolveLocalBuildingId derives from the building type.
				buildingIdSolver = BuildingManager.SolveLocalBuildingId;
			}
			
			var squadNumber = 0;
			for (var i = 0; i < buildingsToCreate.Length; i++)
			{
				var bLayout = buildingsToCreate[i];
				var buildingToCreate = new BuildingCommon
				{
					Type = (byte) bLayout.BuildingType,
					PositionX = bLayout.PositionX,
					PositionY = bLayout.PositionY,
					Level = (byte) bLayout.Level,
					PlayerId = playerCommon.Id,
					Id = buildingIdSolver(bLayout.BuildingType)
				};

				// Squads are numbered from zero in layout order, so command center, squad, squad
				// gives squad numbers 0 and 1; other buildings keep the default.
				if (bLayout.BuildingType == BuildingType.Squad)
				{
					buildingToCreate.SquadNumber = squadNumber;
					squadNumber += 1;
				}

				buildings.Add(buildingToCreate);
			}

			_ownBuildingManager.Initialize(buildings.ToArray());
			ClientCache.CurrentSelectedPlayer = ClientCache.OwnPlayer;
			onDone();
		}

		public override void FinalizeInitialization()
		{
		}
	}
}
