/*
 * Serializable music track identifiers; None is zero and the others follow in order.
 */
using System;

namespace LpClient.Audio
{
    [Serializable]
    public enum MusicName
    {
        None = 0,
        GeneralBackgroundAmbient,
        Battle,
        Boss,
        Theme
    }
}
