// Stand-in for the game server: in-process, behind the Photon peer stand-in (PhotonServerStandIn). It
// answers the operations the client sends on the way in from one player's state (PlayerState.bin, an
// InitialDataCommon encoded with the project's CommonSerializer) and serves the status server, the
// configuration and the localization download over HTTP on this machine (StatusServerStandIn). An
// operation it does not know is printed and answered with ErrorCode.OperationInvalid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using Common.NetworkCodes;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using ExitGames.Client.Photon;
using IxneBex.Logging.Common;

namespace GameServer
{
    public partial class GameServerStandIn : IPhotonServerStandIn, IDisposable
    {
        const string PusherKey = "gameserver-standin";
        static readonly byte[] PusherSecret = Guid.NewGuid().ToByteArray();

        readonly InitialDataCommon _state;
        readonly Dictionary<string, Guid> _devices = new Dictionary<string, Guid>();
        readonly Dictionary<MessageSubCode, Func<OperationRequest, object>> _operations;
        // The other players the server knows, by id: each area adds its own (GetPlayer answers them).
        readonly Dictionary<Guid, PlayerCommon> _players = new Dictionary<Guid, PlayerCommon>();
        StatusServerStandIn _http;

        // Operations the client sends batched: their answer arrays are spread over consecutive keys.
        readonly HashSet<MessageSubCode> BatchedAnswers = new HashSet<MessageSubCode> { MessageSubCode.GetAreas };

        public GameServerStandIn(string playerStateFile)
        {
            _state = SerializationMethods.Deserialize<InitialDataCommon>(File.ReadAllBytes(playerStateFile));
            _operations = new Dictionary<MessageSubCode, Func<OperationRequest, object>>
            {
                { MessageSubCode.GetServerTime, r => new ServerTimeCommon { ServerTime = DateTime.UtcNow } },
                { MessageSubCode.CreateLogin, r => CreateDeviceLogin() },
                { MessageSubCode.LoginWithDeviceId, r => Login((string)r.Parameters[(byte)ParameterCode.DeviceId]) },
                { MessageSubCode.GetConfigVersion, r => new GetConfigResponseCommon { ConfigUrl = _http.ConfigUrl, LocalizationUrl = _http.LocalizationUrlFor(new Common.Localization.LanguageCode.OneSignalLanguageConverter().GetCode(r.Parameters.ContainsKey(185) ? (Common.Enum.Language)(byte)r.Parameters[185] : Common.Enum.Language.English)), Language = r.Parameters.ContainsKey(185) ? (byte)r.Parameters[185] : (byte)0 } },
                { MessageSubCode.GetInitialData, r => _state },
                // The own player as of now: the unit upgrades whose time has run out finished (their XP).
                { MessageSubCode.GetPlayer, r => { FinishUnitUpgrades(DateTime.UtcNow); return r.Parameters.ContainsKey((byte)ParameterCode.TargetPlayerId) && (Guid)r.Parameters[(byte)ParameterCode.TargetPlayerId] != _state.Player.Id ? _players[(Guid)r.Parameters[(byte)ParameterCode.TargetPlayerId]] : _state.Player; } },
                { MessageSubCode.GetAllClusters, r => _state.Clusters },
                { MessageSubCode.GetBuildings, r => _state.Buildings },
                { MessageSubCode.GetAreas, r => GetAreas((Guid)r.Parameters[(byte)ParameterCode.ClusterId], (byte[])r.Parameters[(byte)ParameterCode.AreaIds]) },
                { MessageSubCode.AuthenticateForChannel, r => AuthenticateForChannel((string)r.Parameters[(byte)ParameterCode.ChannelName], (string)r.Parameters[(byte)ParameterCode.SocketId]) },
                // The one player has scouted nothing.
                { MessageSubCode.GetScouts, r => new ScoutDataCommon { IdTargetScouts = new IdTargetScoutCommon[0], BotsScouts = new BotsScoutCommon[0] } },
            };
            // Each area's operations, one file an area (GameServerStandIn.<Area>.cs).
            RegisterStationOperations();
            RegisterBattleOperations();
            RegisterAllianceOperations();
            RegisterSocialOperations();
            RegisterMapOperations();
            RegisterRewardOperations();
            RegisterTutorialOperations();
            RegisterEventOperations();
            RegisterBigEventOperations();
            // After the battles' operations: the replays of attacks on the player answer through their GetReplay.
            RegisterReplayOperations();
            RegisterLootDeliveryOperations();
            // After the battles' and the rewards' operations: an attack on the campaign's overseer.
            RegisterCampaignOperations();
        }

        partial void RegisterStationOperations();
        partial void RegisterBattleOperations();
        partial void RegisterAllianceOperations();
        partial void RegisterSocialOperations();
        partial void RegisterMapOperations();
        partial void RegisterRewardOperations();
        partial void RegisterTutorialOperations();
        partial void RegisterEventOperations();
        partial void RegisterBigEventOperations();
        partial void RegisterReplayOperations();
        partial void RegisterLootDeliveryOperations();
        partial void RegisterCampaignOperations();
        // Other objects that an area's data adds to the map's areas.
        partial void AddBattleObjects(Guid clusterId, byte areaId, List<NewGalaxyObjectContainerCommon> objects);
        // A done request that tells the server (its Task flag) that it advanced the player's daily tasks.
        partial void CountDailyTasks(MessageSubCode subCode, OperationRequest request);
        // What else stands in an area: an alliance's objects (GameServerStandIn.Alliance.cs).
        partial void AddAllianceAreaObjects(Guid clusterId, byte areaId, List<NewGalaxyObjectContainerCommon> objects);
        // The events that stand in an area (GameServerStandIn.Events.cs).
        partial void AddEventObjects(Guid clusterId, byte areaId, List<NewGalaxyObjectContainerCommon> objects);

        public InitialDataCommon State
        {
            get { return _state; }
        }

        public IEnumerable<PlayerCommon> OtherPlayers
        {
            get { return _players.Values; }
        }

        // The status address the client's NetworkComponent.ServerAddressProvider is pointed at.
        public string StatusUrl
        {
            get { return _http.StatusUrl; }
        }

        // Serves HTTP on host (loopback only; port 0 takes a free port) and plugs into the Photon seam.
        public void Start(string host, int port, string configFile, string localizationFile)
        {
            _http = new StatusServerStandIn(host, port, "127.0.0.1:5055", configFile, localizationFile);
            _http.Start();
            PhotonServerStandIn.Handler = this;
        }

        public OperationResponse Handle(OperationRequest request)
        {
            var subCode = (MessageSubCode)(byte)request.Parameters[(byte)ClientParameterCode.SubOperationCode];
            object requestId;
            request.Parameters.TryGetValue((byte)ClientParameterCode.RequestId, out requestId);
            var response = new OperationResponse
            {
                OperationCode = request.OperationCode,
                Parameters = new Dictionary<byte, object>
                {
                    { (byte)ClientParameterCode.SubOperationCode, (byte)subCode },
                    { (byte)ParameterCode.OperationId, requestId is int ? (int)requestId : 0 }
                }
            };

            LogManager.GetCurrentClassLogger().Info("GameServer: request " + subCode);
            Func<OperationRequest, object> operation;
            if (!_operations.TryGetValue(subCode, out operation))
            {
                LogManager.GetCurrentClassLogger().Warn("GameServer: unknown operation " + subCode + " (" + (byte)subCode + "), answered " + ErrorCode.OperationInvalid);
                response.ReturnCode = (short)ErrorCode.OperationInvalid;
                response.Parameters.Add((byte)ParameterCode.Error, 0);
                return response;
            }

            object result;
            try
            {
                result = operation(request);
            }
            catch (KeyNotFoundException)
            {
                result = null;
            }
            catch (RefusedException refused)
            {
                LogManager.GetCurrentClassLogger().Info("GameServer: " + subCode + " refused with " + refused.Code);
                response.ReturnCode = (short)refused.Code;
                response.Parameters.Add((byte)ParameterCode.Error, 0);
                return response;
            }
            if (result == null)
            {
                LogManager.GetCurrentClassLogger().Warn("GameServer: " + subCode + " with missing parameters, answered " + ErrorCode.InvalidParameters);
                response.ReturnCode = (short)ErrorCode.InvalidParameters;
                response.Parameters.Add((byte)ParameterCode.Error, 0);
                return response;
            }
            CountDailyTasks(subCode, request);
            LogManager.GetCurrentClassLogger().Info("GameServer: " + subCode + " answered " + result.GetType().Name);
            response.ReturnCode = (short)ErrorCode.Ok;
            var items = result as Array;
            if (BatchedAnswers.Contains(subCode) && items != null)
            {
                // A batched answer stands one item a key, from Parameters on.
                for (int i = 0; i < items.Length; i++)
                {
                    response.Parameters.Add((byte)((byte)ParameterCode.Parameters + i), items.GetValue(i));
                }
                return response;
            }
            response.Parameters.Add((byte)ParameterCode.Parameters, result);
            return response;
        }

        // Pusher's channel authorization for the one player: {"auth": "<key>:<signature>"}, the
        // signature an HMAC-SHA256 of "socket_id:channel_name" (with ":channel_data" for presence
        // channels, whose channel_data names the player) under this server's secret.
        string AuthenticateForChannel(string channelName, string socketId)
        {
            if (string.IsNullOrEmpty(channelName) || string.IsNullOrEmpty(socketId))
            {
                return null;
            }
            var reply = new Dictionary<string, object>();
            var toSign = socketId + ":" + channelName;
            if (channelName.StartsWith("presence-", StringComparison.Ordinal))
            {
                var channelData = MiniJSON.Json.Serialize(new Dictionary<string, object>
                {
                    { "user_id", _state.Player.Id.ToString() },
                    { "user_info", new Dictionary<string, object> { { "name", _state.Player.Name } } }
                });
                toSign += ":" + channelData;
                reply["channel_data"] = channelData;
            }
            using (var hmac = new System.Security.Cryptography.HMACSHA256(PusherSecret))
            {
                var signature = BitConverter.ToString(hmac.ComputeHash(System.Text.Encoding.UTF8.GetBytes(toSign))).Replace("-", string.Empty).ToLowerInvariant();
                reply["auth"] = PusherKey + ":" + signature;
            }
            return MiniJSON.Json.Serialize(reply);
        }

        // The asked areas of one cluster with the objects that stand in them: the one player's planet
        // in its own area and slot, and an alliance's objects in its area; other slots hold nothing.
        AreaContainerCommon[] GetAreas(Guid clusterId, byte[] areaIds)
        {
            var player = _state.Player;
            var areas = areaIds.Select(areaId =>
            {
                var objects = new List<NewGalaxyObjectContainerCommon>();
                if (player.ClusterId == clusterId && player.AreaId == areaId)
                {
                    objects.Add(new NewGalaxyObjectContainerCommon
                    {
                        Slot = (byte)player.GalaxySlotNumber,
                        GalaxyObjectCommon = new NewGalaxyObjectCommon { TargetId = player.Id, Name = player.Name, Type = (byte)GalaxyObjectType.Player, Level = (byte)player.Level }
                    });
                }
                AddBattleObjects(clusterId, areaId, objects);
                AddAllianceAreaObjects(clusterId, areaId, objects);
                AddEventObjects(clusterId, areaId, objects);
                return new AreaCommon { AreaId = areaId, GalaxyObjectBytes = SerializationMethods.Serialize(objects.ToArray()) };
            }).ToArray();
            return new[] { new AreaContainerCommon { ClusterHash = Common.MathUtils.CommonMathUtils.GetHashInt(clusterId), AreaCommons = areas } };
        }

        // A new device gets its own login id, bound to the one player this server holds.
        string CreateDeviceLogin()
        {
            var deviceId = Guid.NewGuid().ToString();
            _devices[deviceId] = _state.Player.Id;
            return deviceId;
        }

        // Any device id logs in as the one player; the answer is that player's id.
        string Login(string deviceId)
        {
            if (string.IsNullOrEmpty(deviceId))
            {
                return null;
            }
            Guid playerId;
            if (!_devices.TryGetValue(deviceId, out playerId))
            {
                playerId = _state.Player.Id;
                _devices.Add(deviceId, playerId);
            }
            return playerId.ToString();
        }

        // Thrown by an operation that the server refuses: answered with the client's error code.
        public class RefusedException : Exception
        {
            public RefusedException(ErrorCode code) : base(code.ToString())
            {
                Code = code;
            }

            public ErrorCode Code { get; private set; }
        }

        public void Dispose()
        {
            if (PhotonServerStandIn.Handler == this)
            {
                PhotonServerStandIn.Handler = null;
            }
            if (_http != null)
            {
                _http.Dispose();
            }
        }
    }
}
