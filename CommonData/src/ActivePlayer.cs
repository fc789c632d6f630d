/*
 * Holds a player's id and name, set once by the constructor and read-only to callers afterward.
 */
using System;

namespace CommonData
{
    public class ActivePlayer
    {
        public ActivePlayer(Guid playerId, string name)
        {
            PlayerId = playerId;
            Name = name;
        }

        public Guid PlayerId { get; private set; }

        public string Name { get; private set; }
    }
}
