/*
 * Contract for a replay: battle id, input and initial-state bytes, config URL and version;
 * ReplayCommon implements it.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IReplayData
    {
        Guid BattleId { get; set; }

        byte[] Inputs { get; set; }

        byte[] InitialState { get; set; }

        string ConfigUrl { get; set; }

        string ReplayVersion { get; set; }
    }
}
