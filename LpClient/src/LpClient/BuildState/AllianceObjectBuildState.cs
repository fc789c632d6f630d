/*
 * Prepares the build view for an alliance station or relic. Initialize records the selected galaxy
 * object as the viewed player, then requests station buildings, the station or relic, and
 * capabilities through one request aggregator that holds onDone. FinalizeInitialization reads the
 * fetched station and the latest capability data, attaches permissions built from the own player,
 * the station and the own alliance member, and hands the capabilities to the interaction handler.
 * It therefore relies on Initialize's requests having completed first.
 */
using System;
using CommonData.EntityCommons;
using Common.Constants;
using Common.NetworkCodes;
using LpClient.Alliance;
using LpClient.AllianceStation.Access;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.NewInputSystem.SceneHandlers;
using LpClient.RequestAggregator;

namespace LpClient.BuildState
{
	public class AllianceObjectBuildState : BuildStateBase
	{
		public PlayerCommon Player { get; private set; }
		
		private readonly bool _isRelic;
		private readonly Guid _targetId;
		private readonly AllianceCache _allianceCache;
		private readonly AllianceStationInteractionHandler _interactionHandler;

		public AllianceObjectBuildState(Guid targetId, bool isRelic, AllianceCache allianceCache,
			AllianceStationInteractionHandler interactionHandler)
		{
			_isRelic = isRelic;
			_targetId = targetId;
			_allianceCache = allianceCache;
			_interactionHandler = interactionHandler;
		}

		public override void Initialize(Action onDone)
		{
			// TotalXP is the threshold for the selected object's level, so the player is shown at
			// the start of that level; the level indexes the threshold array directly.
			Player = new PlayerCommon
			{
				Id = ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId,
				Name = ClientCache.CurrentSelectedNewGalaxyObjectCommon.GetName(),
				TotalXP = Conf.Instance.PlayerConstant.LevelThreshold[(int) ClientCache.CurrentSelectedNewGalaxyObjectCommon.Level],
				AllianceId = ClientCache.CurrentSelectedGalaxyObjectAllianceId
			};

			var aggregator = new RequestAggregator.RequestAggregator(onDone);
			// Each code is added before its request starts, so it is already registered if the
			// callback marks it completed straight away.
			aggregator.Add(MessageSubCode.GetStationBuildings);
			_allianceCache.OwnAllianceData.GetStationBuildings(_targetId, b => { aggregator.Completed(MessageSubCode.GetStationBuildings); });
			
			// The constructor flag decides whether relic or station data is requested, never both.
			if (_isRelic)
			{
				aggregator.Add(MessageSubCode.GetRelics);
				_allianceCache.OwnAllianceData.GetRelics(_targetId, r => { aggregator.Completed(MessageSubCode.GetRelics); });
			}
			else
			{
				aggregator.Add(MessageSubCode.GetAllianceStation);
				_allianceCache.OwnAllianceData.GetStation(_targetId, s => { aggregator.Completed(MessageSubCode.GetAllianceStation); });
			}
			
			aggregator.Add(MessageSubCode.GetWarpGateCharge);
			// The capability request is tracked under the warp gate charge code.
			_allianceCache.GetCapabilities(_allianceCache.OwnAllianceData.AllianceId, _targetId, c => { aggregator.Completed(MessageSubCode.GetWarpGateCharge); });
			
			aggregator.StartFetch();
		}

		public override void FinalizeInitialization()
		{
			var currentStation = _allianceCache.OwnAllianceData.GetStationById(_targetId);
			var permissionCollection = new PermissionCollection(
				ClientCache.OwnPlayer.GetData(),
				currentStation,
				ClientCache.AllianceCache.OwnAllianceData.OwnAllianceMember);

			var collectionData = _allianceCache.LatestCapabilityCollectionData;
			// This sets Permission on the cache's own latest capability data object before it is
			// wrapped.
			collectionData.Permission = permissionCollection;
			
			var capabilityCollection = new CapabilityCollection(collectionData);
			_interactionHandler.ApplyRelation(capabilityCollection, currentStation);
		}
	}
}
