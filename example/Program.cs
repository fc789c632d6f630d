// The start: does the engine's part (see ExampleStart) and exits 0 only when the game reached the
// galaxy map state.
using System;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : ExampleStart.DefaultFrames;
            // The player process ends on quit with its threads (the map cache worker never returns).
            Environment.Exit(ExampleStart.Run(frames) ? 0 : 1);
            return 1;
        }
    }
}
