/*
 * Pairs a player id with a flag count; both values can be set only through the constructor.
 */
using System;

namespace SubServerCommon.Data.ProcessData
{
    public class FlagCountData
    {
       public Guid PlayerId { get; private set; }
       public int FlagCount { get; private set; }

        public FlagCountData(Guid playerId, int flagCount)
        {
            PlayerId = playerId;
            FlagCount = flagCount;
        }
    }
}
