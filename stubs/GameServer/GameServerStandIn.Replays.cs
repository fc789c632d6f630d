// Part of the game-server stand-in: the replays of the attacks on the player. The battle of each attack
// on the player's station is kept in the state beside it (its recorded start and inputs, written by
// PlayerStateBuilder.Replays.cs); GetReplay (GameServerStandIn.Battle.cs) answers it as it answers the
// player's own battles, with the configuration this server hands out.
using Common;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        partial void RegisterReplayOperations()
        {
            foreach (var entry in _state.PlayerActivity == null || _state.PlayerActivity.Activities == null ? new PlayerActivityEntry[0] : _state.PlayerActivity.Activities)
            {
                if (entry.Type == (byte)PlayerActivityType.Attack)
                {
                    var battle = SerializationMethods.Deserialize<ReplayCommon>(entry.Content);
                    _battles[battle.BattleId] = battle;
                }
            }
            var getReplay = _operations[MessageSubCode.GetReplay];
            _operations[MessageSubCode.GetReplay] = r =>
            {
                var battle = (ReplayCommon)getReplay(r);
                battle.ConfigUrl = _http.ConfigUrl;
                return battle;
            };
        }
    }
}
