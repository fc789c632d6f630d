/*
 * Base for attack targets: stores the target id, starts active, and exposes a settable active flag
 * and a time-active counter.
 */
using System;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class TargetContainer
    {
        protected TargetContainer(Guid targetId)
        {
            TargetId = targetId;
            IsActive = true;
        }

        public Guid TargetId { get; private set; }

        public FInt TimeActive { get; set; }

        public bool IsActive { get; set; }
    }
}
