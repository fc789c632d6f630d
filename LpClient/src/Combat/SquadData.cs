/*
 * Shared state for one squad (id, position, unit list and deployed flag), read and written by
 * SquadControl and SquadDeploy.
 */
using System;
using System.Collections.Generic;
using Common.MathUtils.FixedPointMath;
using CommonData;

namespace Combat
{
    public class SquadData
    {
        public SquadData()
        {
            Units = new List<Unit>();
        }

        public Guid SquadId { get; set; }
        public FVector Position { get; set; }
        public List<Unit> Units { get; set; }
        public bool IsDeployed { get; set; }
    }
}
