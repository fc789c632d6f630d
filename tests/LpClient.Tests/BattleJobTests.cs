using System;
using System.Linq;
using Example;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameState;
using Xunit;
using Xunit.Abstractions;

namespace LpClient.Tests
{
    [Collection("Start")]
    public class BattleJobTests
    {
        readonly GalaxyMapStart _start;
        readonly ITestOutputHelper _out;

        public BattleJobTests(GalaxyMapStart start, ITestOutputHelper output)
        {
            _start = start;
            _out = output;
        }

        [Fact]
        public void Explore()
        {
            _start.AtGalaxyMap();
            foreach (var cluster in MapManager.Instance.ObjectRepository.GetAllClusters())
                foreach (var area in cluster.Value)
                    foreach (var slot in area.Value)
                        _out.WriteLine(cluster.Key + " area " + area.Key + " slot " + slot.Key + " type " + slot.Value.Data.Type + " sub " + slot.Value.Data.SubType + " lvl " + slot.Value.Data.Level + " id " + slot.Value.Data.TargetId);
        }
    }
}
