/*
 * Persistent logic that never asks for a reload.
 */
namespace LpClient.GameState.NoneState
{
    public class NoneStatePersistentLogic : IGameStatePersistentLogic
    {
        public bool NeedReload()
        {
            return false;
        }
    }
}
