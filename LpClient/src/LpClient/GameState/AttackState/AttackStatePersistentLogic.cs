/*
 * Persistent logic for the attack state; NeedReload always returns false.
 */
namespace LpClient.GameState.AttackState
{
    public class AttackStatePersistentLogic : IGameStatePersistentLogic
    {


        public bool NeedReload()
        {
            return false;
        }
    }
}
