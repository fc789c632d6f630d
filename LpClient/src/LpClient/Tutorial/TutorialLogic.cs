/*
 * Builds the client state the tutorial runs on: a four-cluster galaxy map and two own-player
 * records, one inside the bots alliance and one after leaving it. Each player setter overwrites
 * the cached own player, the selected player and the selected galaxy object, so map views target
 * the new record. SetPlayerWhileInBotsAlliance must run before anything reads InitialAreaId, which
 * otherwise keeps its default.
 */
using Common.Constants;
using Common.Logic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.GameSystems;
using LpClient.Utility.Generic;
using System;
using System.Linq;

namespace LpClient.Tutorial
{
	public class TutorialLogic
	{
		/// <summary>
		/// Fixed ids that the rest of the tutorial code uses to find the tutorial player and the
		/// starting cluster; the own player keeps this same id in both setups.
		/// </summary>
		public static readonly Guid TutorialPlayerId = new Guid("99999999-9999-9999-9999-999999999999");
		public static readonly Guid InitialClusterId = new Guid("11111111-1111-1111-1111-111111111111");
		public static readonly byte InitialSlotId = 29;

		/// <summary>
		/// Assigned only by SetPlayerWhileInBotsAlliance.
		/// </summary>
		public static byte InitialAreaId { get; private set; }

		public static void InitTutorialMap()
		{
			// The first cluster uses InitialClusterId and the third a fixed id; the second and
			// fourth get new random ids on every call.
			MapManager.Instance.CacheRepository.InitGalaxyMap(new[]
			{
				new ClusterCommon
				{
					ClusterId = InitialClusterId
				},
				new ClusterCommon
				{
					ClusterId = Guid.NewGuid(),
					PositionX = 1
				},
				new ClusterCommon
				{
					ClusterId = new Guid("1a9e0acf-b855-479e-b858-ee991ae3c271"),
					PositionX = 2
				},
				new ClusterCommon
				{
					ClusterId = Guid.NewGuid(),
					PositionX = 3
				}
			});
		}

		public static void SetPlayerWhileInBotsAlliance()
		{
			int xp = 0;
			int level = 0;

			// Raises XP in steps of 100, with a fresh level resolver each pass, until the reported
			// level is at least 49. The result is the smallest multiple of 100 that reaches that
			// level; for example, if level 49 needed 4,950 XP, the loop would stop at 5,000.
			while (level < 49)
			{
				xp += 100;
				level = new PlayerLevelLogic().ResolveLevel(xp);
			}

			ClusterLogicInstance clusterLogic = new ClusterLogicInstance();
			byte[] availablePlanetAreaIds =
				clusterLogic.GetReservedAreaIds(InitialClusterId, AreaType.Alliance);
			// The second reserved alliance area is used (the bots alliance's home), so the cluster
			// must reserve at least two alliance areas.
			InitialAreaId = availablePlanetAreaIds[1];

			var ownPlayer = new PlayerCommon
			{
				Id = TutorialPlayerId,
				TotalXP = xp,
				Level = level,
				Name = Conf.Instance.TutorialConstant.TutorialPlayerName,
				ClusterId = InitialClusterId,
				AreaId = InitialAreaId,
				GalaxySlotNumber = InitialSlotId,
				AllianceId = Guid.NewGuid()
			};

			ClientCache.OwnPlayer = (PlayerInfo) ownPlayer;
			ClientCache.CurrentSelectedPlayer = (PlayerInfo) ownPlayer;

			ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon
			{
				TargetId = ownPlayer.Id,
				Type = (byte) GalaxyObjectType.Player
			};
		}

		public static void SetPlayerAfterLeavingBotsAlliance()
		{
			ClusterCache cluster = MapManager.Instance.CacheRepository.GetClusterCacheAt(2);

			bool isFound = false;
			// Because i is incremented before the first check, the scan starts at area 101 and
			// takes the first Normal area of that cluster.
			byte i = 100;
			while (!isFound)
			{
				i++;
				AreaType areaType = cluster.GetAreaType(i);
				if (areaType == AreaType.Normal)
				{
					isFound = true;
				}
			}

			// The player's slot is the first planet index of that area, so the area must have at
			// least one planet or First throws.
			int areaHash = cluster.GetAreaHash(i);
			var planetIndices =
				MapManager.Instance.CacheRepository.GetPlanetIndices(areaHash);

			var ownPlayer = new PlayerCommon
			{
				Id = TutorialPlayerId,
				TotalXP = Conf.Instance.InitialLayoutConstant.Experience,
				Name = Conf.Instance.TutorialConstant.TutorialPlayerName,
				Plastic = Conf.Instance.TutorialConstant.InitialResource.Plastic,
				Credit = Conf.Instance.TutorialConstant.InitialResource.Credit,
				Gems = 1000,
				ClusterId = cluster.ClusterId,
				AreaId = i,
				GalaxySlotNumber = planetIndices.First(),
				CurrentCampaignStep = CampaignStepLogic.GetNextCampaignStepConstant(0).StepId
			};

			// Clears the alliance id on the previous own-player record before it is replaced.
			if (ClientCache.OwnPlayer != null)
			{
				ClientCache.OwnPlayer.AllianceId = Guid.Empty;
			}

			ClientCache.OwnPlayer = (PlayerInfo) ownPlayer;
			// The selected coordinate is reset here, but not in the in-alliance setup.
			ClientCache.CurrentSelectedGalaxyObjectCoordinate = null;
			ClientCache.CurrentSelectedPlayer = (PlayerInfo) ownPlayer;

			ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon
			{
				TargetId = ownPlayer.Id,
				Type = (byte) GalaxyObjectType.Player
			};
		}
	}
}
