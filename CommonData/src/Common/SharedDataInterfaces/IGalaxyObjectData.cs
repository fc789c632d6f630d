/*
 * Contract for an object placed in the galaxy: a target id, a name, and byte-sized type, subtype,
 * level and custom values.
 */
using System;

namespace Common.SharedDataInterfaces
{
    public interface IGalaxyObjectData
    {
        Guid TargetId { get; set; }

        string Name { get; set; }

        byte Type { get; set; }

        byte SubType { get; set; }

        byte Level { get; set; }

        byte Custom { get; set; }
    }
}
