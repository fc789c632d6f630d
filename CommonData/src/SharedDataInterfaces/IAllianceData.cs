/*
 * Contract for an alliance: id, cluster, name, alliance credit and a byte level.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IAllianceData
    {
        Guid ClusterId { get; set; }

        Guid Id { get; set; }

        string Name { get; set; }

        int AllianceCredit { get; set; }

        byte Level { get; set; }
    }
}
