/*
 * Cooldown slot: while IsRenewing, TimeRenewed counts up toward RenewTime, then the pool frees it.
 */
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class Command
    {
        public FInt TimeRenewed { get; set; }
        public FInt RenewTime { get; set; }
        public bool IsRenewing { get; set; }
        public Command()
        {

        }
    }
}
