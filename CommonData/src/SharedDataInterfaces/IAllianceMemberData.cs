/*
 * Contract for an alliance member: player id, role as a byte, and credit earned.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IAllianceMemberData
    {
        Guid PlayerId { get; set; }

        byte RoleType { get; set; }

        int AllianceCreditEarned { get; set; }
    }
}
