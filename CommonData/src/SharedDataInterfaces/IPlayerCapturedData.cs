/*
 * Capture contract extended with the captured player's id.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IPlayerCapturedData : ICapturedData
    {
        Guid CapturedPlayerId { get; set; }
    }
}
