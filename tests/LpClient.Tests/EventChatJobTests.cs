using Example;
using LpClient.ChatSystem;
using Common.Logic;
using LpClient.GameEvents;
using Xunit;

namespace LpClient.Tests
{
    // The chat follows the state: the event's own chat in an event's view, the normal chat on the map.
    [Collection("Start")]
    public class EventChatJobTests
    {
        readonly GalaxyMapStart _start;

        public EventChatJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // The big event, viewed from the map's view button, shows the event's chat on the event's
        // channel; back on the map the normal chat shows again.
        [Fact]
        public void AnEventsViewShowsTheEventChatAndTheMapTheNormalChat()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var big = ExampleStart.Server.BigEvent;
            var chat = UnityEngine.Object.FindObjectOfType<ChatSystemCompositionRoot>();
            var radar = EventJobTests.AddRadar();
            try
            {
                var areaId = new Common.Logic.ClusterLogicInstance().GetReservedAreaTable(big.ClusterId)[CommonData.TypeEnums.AreaType.Event][big.EventAreaIndex];
                BattleJobTests.PressView(BattleJobTests.InArea(big.ClusterId, areaId, o => o.Data.TargetId == big.Event.EventId && o.gameObject.activeSelf));
                Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.View, 600), "the event's view did not load");

                Assert.True(chat.EventChat.activeSelf);
                Assert.False(chat.NormalChat.activeSelf);
                Assert.Equal("Event chat", chat.EventChannelDisplayer.EventChatHeader.text);
                // The player's message goes out on the event's channel, which the server keeps.
                var channelName = PusherChannelResolver.GetEventInstanceChatChannelName(big.Event.EventId);
                var sent = ExampleStart.Server.ChatMessages(channelName).Length;
                chat.EventChannelDisplayer.InputText = "Focus the main building";
                chat.EventChannelDisplayer.SendChat();
                Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.ChatMessages(channelName).Length == sent + 1, 150), "the message did not reach the event's channel");
                Assert.Equal(ClientCache.OwnPlayer.Id, ExampleStart.Server.ChatMessages(channelName)[0].PlayerId);
                Assert.Contains("Focus the main building", ExampleStart.Server.ChatMessages(channelName)[0].Message);

                _start.AtGalaxyMap();
                Assert.True(chat.NormalChat.activeSelf);
                Assert.False(chat.EventChat.activeSelf);
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                ClientCache.OwnBuildings.Remove(radar);
                _start.AtGalaxyMap();
            }
        }
    }
}
