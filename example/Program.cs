// The start: does the engine's part (see ExampleStart) and exits 0 only when the game reached the
// galaxy map state ("--new-device": as a new device, and on into its tutorial).
// "--write-player-state FILE" writes the game-server stand-in's player state instead.
using System;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "--write-player-state")
            {
                GameServer.PlayerStateBuilder.Write(args[1]);
                return 0;
            }
            // "--new-device" starts with empty saved data: the new player's tutorial.
            bool newDevice = Array.IndexOf(args, "--new-device") >= 0;
            var numbers = Array.FindAll(args, a => a != "--new-device");
            int frames = numbers.Length > 0 ? int.Parse(numbers[0]) : ExampleStart.DefaultFrames;
            // The player process ends on quit with its threads (the map cache worker never returns).
            Environment.Exit(ExampleStart.Run(frames, newDevice) ? 0 : 1);
            return 1;
        }
    }
}
