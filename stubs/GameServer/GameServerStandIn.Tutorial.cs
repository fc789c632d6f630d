// Part of the game-server stand-in: the tutorial's operations. The player's creation at the end of
// a new device's tutorial names the one player; completed tutorial checkpoints are kept in the
// player's state, so a later GetInitialData shows them.
using System.Linq;
using Common.NetworkCodes;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        partial void RegisterTutorialOperations()
        {
            _operations.Add(MessageSubCode.CreatePlayer, r => CreatePlayer((string)r.Parameters[(byte)ParameterCode.Nickname]));
            // The request names its checkpoint ids under key 6.
            _operations.Add(MessageSubCode.CompleteTutorialCheckpoint, r => CompleteTutorialCheckpoints((byte[])r.Parameters[6]));
        }

        // The one player takes the name the client sends (which the server checks as the client's
        // name filter does); the answer is the request's result.
        object CreatePlayer(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (Common.TextFilters.FilterFactory.Instance.CreatePlayerNameFilter().CheckIfNameAllowed(name) != Common.TextFilters.FilterErrorCode.Ok)
            {
                throw new RefusedException(ErrorCode.InvalidParameters);
            }
            _state.Player.Name = name;
            return (short)CreatePlayerRequest.Result.Success;
        }

        byte[] CompleteTutorialCheckpoints(byte[] checkpointIds)
        {
            _state.TutorialCheckpoints = (_state.TutorialCheckpoints ?? new byte[0]).Union(checkpointIds).ToArray();
            return _state.TutorialCheckpoints;
        }
    }
}
