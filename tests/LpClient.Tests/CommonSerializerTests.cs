/*
 * Round-trips entity data objects through CommonSerializer. Write serializes into a MemoryStream
 * and returns the bytes, and Read deserializes them as the requested type. The tests check that
 * nested data comes back equal, that a subtype written and read as its base type keeps its
 * subtype, and that a type the serializer does not know is refused.
 */
using System;
using System.IO;
using CommonData.EntityCommons;
using Xunit;

namespace LpClient.Tests
{
    public class CommonSerializerTests
    {
        static readonly CommonSerializer Serializer = new CommonSerializer();

        static byte[] Write(object value)
        {
            using (var ms = new MemoryStream())
            {
                Serializer.Serialize(ms, value);
                return ms.ToArray();
            }
        }

        static T Read<T>(byte[] bytes)
        {
            using (var ms = new MemoryStream(bytes))
            {
                // The requested type is passed explicitly, and the result is cast to T.
                return (T) Serializer.Deserialize(ms, null, typeof(T));
            }
        }

        [Fact]
        public void InitialDataWithPlayerBuildingsAndUnitsComesBackEqual()
        {
            var playerId = Guid.NewGuid();
            // Covers a nested player, arrays, a negative float, a UTC DateTime, true booleans and
            // a plain int.
            var sent = new InitialDataCommon
            {
                Player = new PlayerCommon { Id = playerId, Name = "Vega", Credit = 1200, Exo = 7, Level = 4 },
                Buildings = new[]
                {
                    new BuildingCommon { Id = Guid.NewGuid(), PlayerId = playerId, Type = 3, Level = 2, PositionX = 1.5f, PositionY = -4f, IsUpgrading = true },
                    new BuildingCommon { Id = Guid.NewGuid(), PlayerId = playerId, Type = 9, Level = 1, UpdateTimeStamp = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc) },
                },
                Units = new[] { new UnitCommon { Id = Guid.NewGuid(), PlayerId = playerId, Type = 5, Level = 3, IsBuilding = true } },
                SessionNumber = 12,
            };

            byte[] bytes = Write(sent);
            var received = Read<InitialDataCommon>(bytes);

            Assert.Equal(playerId, received.Player.Id);
            Assert.Equal("Vega", received.Player.Name);
            Assert.Equal(1200, received.Player.Credit);
            Assert.Equal(2, received.Buildings.Length);
            Assert.Equal(sent.Buildings[0].PositionY, received.Buildings[0].PositionY);
            Assert.Equal(sent.Buildings[1].UpdateTimeStamp, received.Buildings[1].UpdateTimeStamp);
            Assert.Equal(sent.Units[0].Id, received.Units[0].Id);
            Assert.Equal(12, received.SessionNumber);
            // Serializing the received object again must give identical bytes, so no serialized
            // field is lost or changed on the way through.
            Assert.Equal(bytes, Write(received));
        }

        [Fact]
        public void AiAttackStartWrittenAsItsBaseComesBackAsTheSubtype()
        {
            // The variable is declared as the base type, but the object is the AI subtype, and
            // Read is asked only for the base type.
            AttackStartCommon sent = new AiAttackStartCommon
            {
                AttackId = Guid.NewGuid(),
                LayoutId = "layout-7",
                PlanetLevel = 6,
                Units = new[] { new UnitCommon { Id = Guid.NewGuid(), Type = 2, Level = 1 } },
            };

            var received = Read<AttackStartCommon>(Write(sent));

            // IsType requires the exact subtype, not merely something assignable to the base type.
            var ai = Assert.IsType<AiAttackStartCommon>(received);
            Assert.Equal(sent.AttackId, ai.AttackId);
            Assert.Equal("layout-7", ai.LayoutId);
            Assert.Equal(6, ai.PlanetLevel);
            Assert.Single(ai.Units);
        }

        [Fact]
        public void ATypeTheSerializerDoesNotKnowIsRefused()
        {
            // Version is not an entity data type, so writing it must throw
            // InvalidOperationException or a subclass of it.
            Assert.ThrowsAny<InvalidOperationException>(() => Write(new Version(1, 2)));
        }
    }
}
