/*
 * Read-only login record; SuspendedUntil is nullable, so it can hold no suspension time at all.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface ILoginData
    {
        Guid PlayerId { get; }

        DateTime AccountCreated { get; }

        DateTime LastLogin { get; }

        string Country { get; }

        bool IsBanned { get; }

        DateTime? SuspendedUntil { get; }
    }
}
