using Example;
using LpClient.GameState;
using Xunit;

namespace LpClient.Tests
{
    // The start changes the engine's and the client's static state (scenes, PlayerPrefs, Conf, the
    // logger factory): it runs alone, after the parallel tests.
    [CollectionDefinition("Start", DisableParallelization = true)]
    public class StartCollection
    {
    }

    [Collection("Start")]
    public class StartTests
    {
        [Fact]
        public void StartReachesTheGalaxyMap()
        {
            Assert.True(ExampleStart.Run(ExampleStart.DefaultFrames));
            Assert.Equal(GameState.GameState.GalaxyMap, GameStateManager.Instance.CurrentState());
        }
    }
}
