using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Combat;
using Common;
using Common.Constants;
using Common.MathUtils.FixedPointMath;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Xunit;

namespace LpClient.Tests
{
    // Views do nothing; a method that returns a view hands back another inert one.
    public class InertView : DispatchProxy
    {
        /// <summary>
        /// Values assigned through property setters, keyed by property name, so a later getter on
        /// the same proxy returns them.
        /// </summary>
        readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        public static T Of<T>() => DispatchProxy.Create<T, InertView>();

        protected override object Invoke(MethodInfo method, object[] args)
        {
            // A call such as set_Foo stores args[0] under "Foo"; a getter with nothing stored
            // falls through to the default value further down.
            if (method.Name.StartsWith("set_")) { _properties[method.Name.Substring(4)] = args[0]; return null; }
            if (method.Name.StartsWith("get_") && _properties.TryGetValue(method.Name.Substring(4), out var value)) return value;
            // GetDeploymentZoneWidth gets a fixed 4.0 rather than the zero the default branch
            // would give.
            if (method.Name == "GetDeploymentZoneWidth") return 4.0;
            // StopSimulation runs its callback at once, so whatever waits on the stop carries on
            // inside the same call.
            if (method.Name == "StopSimulation") { ((Action) args[0])(); return null; }
            Type type = method.ReturnType;
            if (type == typeof(void)) return null;
            // An interface return gets a fresh inert proxy, so chained calls on a returned view
            // never meet null.
            if (type.IsInterface) return DispatchProxy.Create(type, typeof(InertView));
            // Value types get their default, such as zero or false; any other class type gets
            // null.
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>
    /// Shares the "Conf" collection with the other tests that call Conf.SetConfiguration, so xUnit
    /// runs them one at a time instead of in parallel against the same global configuration.
    /// </summary>
    [Collection("Conf")]
    public class BattleReplayTests
    {
        /// <summary>
        /// All eight units carry this dropship id, and frame 1 presses the squad button with the
        /// same key.
        /// </summary>
        static readonly Guid Dropship = Guid.NewGuid();

        // Plays the player's part: the first frame picks the squad, the next taps on the deployment
        // ring; each frame is recorded through the VCR as the client's own action listener does.
        class ScriptedListener : IActionListener
        {
            VCR _vcr;
            int _frame;
            public void Initialize(VCR vcr, SocialAttackManager socialAttackManager) { _vcr = vcr; }
            public void OnRetreat() { }

            public CombatAction PopAction()
            {
                var action = new CombatAction();
                // Only frames 1 and 2 carry an action. Every later frame still passes an empty
                // action through RecordAction, so each simulated frame gets an entry.
                action.HasAction = ++_frame <= 2;
                // The tap point lies about 11.32 from the origin, close to AsteroidRingRadius 10
                // plus DistanceFromAsteroidToDeploymentCircle 1 from SetConfiguration.
                if (_frame == 1)
                    action.PressedSquadButtons = new Dictionary<Guid, bool> { { Dropship, true } };
                else if (_frame == 2)
                    action.TapLocation = new FVector(FInt.Create(11.3f), FInt.Create(0.7f));
                // The simulator receives whatever RecordAction returns.
                return _vcr.RecordAction(action);
            }
        }

        /// <summary>
        /// Answers IAttackComponentInitializer calls by returning the given listener, a
        /// MockSocialAttackManager, or an inert view for anything else.
        /// </summary>
        class Initializer : DispatchProxy
        {
            public IActionListener Listener;
            protected override object Invoke(MethodInfo method, object[] args)
            {
                switch (method.Name)
                {
                    case "GetActionListener": return Listener;
                    case "GetSocialAttackManager": return new MockSocialAttackManager();
                    case "InitializeExternalSystems": return null;
                }
                // Every other member is assumed to return an interface, because
                // DispatchProxy.Create accepts only interface types.
                return DispatchProxy.Create(method.ReturnType, typeof(InertView));
            }
        }

        // The live attack and its replay, driven as NormalAttack and ReplayBase drive them.
        class Attack : AttackBase
        {
            readonly GameMode _mode;
            readonly PlayerAttackStartCommon _start;
            readonly byte[] _initialState;
            /// <summary>
            /// Filled by SendEndAttackRequest at the end of the live run and passed through the
            /// constructor for the replay.
            /// </summary>
            public byte[] Inputs;
            public override GameMode GameMode => _mode;

            public Attack(GameMode mode, PlayerAttackStartCommon start, byte[] initialState = null, byte[] inputs = null)
            {
                _mode = mode; _start = start; _initialState = initialState; Inputs = inputs;
            }

            protected override void InitializeInternal() { }
            public override void DisplayUi() { }
            public override void DoEndInternal(bool won, AttackResultCause attackResultCause) { }

            /// <summary>
            /// The live path starts recording before loading the start data. The replay path feeds
            /// the VCR the serialized state and inputs, and the VCR hands the start back through
            /// OnAttackStartLoaded. The handler is subscribed before StartLoading, so the event is
            /// caught even if it is raised during that call.
            /// </summary>
            public override void StartGame()
            {
                if (_mode == GameMode.NormalAttack)
                {
                    Vcr.StartRecording();
                    HandlePlayerAttackStartLoaded(_start);
                    return;
                }
                Vcr.InitializeReplay(_initialState, Inputs);
                Vcr.OnAttackStartLoaded += HandlePlayerAttackStartLoaded;
                Vcr.StartLoading(AttackType.Player);
            }

            protected override void SendEndAttackRequest(bool won, Action action)
            {
                // The recording is taken at the end of the attack, before action() lets the ending
                // proceed.
                Inputs = Vcr.StopRecording();
                action();
            }

            public (bool won, AttackResultCause cause, int frames, string deadUnits) Run()
            {
                // Stays null until OnGameModeDone fires, and that ends the loop.
                var end = ((bool, AttackResultCause)?) null;
                OnGameModeDone += (won, cause) => end = (won, cause);
                StartGame();
                int frames = 0;
                // 20000 frames of 0.02 give 400 seconds, which is more than AttackTimeSeconds 180
                // plus DeploymentTimeSeconds 30. If the cap is still reached, end.Value throws and
                // the test fails.
                while (end == null && frames < 20000)
                {
                    CompositionRoot.Simulator.OnUpdate(new FInt(0.02f));
                    frames++;
                }
                // The dead unit ids are joined in order into one string, so tuple equality also
                // compares which units died and in what order.
                var deadUnits = string.Join(",", ProgressCounter.GetDeadUnitIds());
                return (end.Value.Item1, end.Value.Item2, frames, deadUnits);
            }
        }

        /// <summary>
        /// A minimal configuration: one command center, one gun and one soldier type. Every
        /// per-level stat array holds two equal entries.
        /// </summary>
        static void SetConfiguration()
        {
            Conf.SetConfiguration(new Configuration
            {
                CombatConstant = new CombatConstant { MaxCommands = 3, CommandRenewTimeSeconds = 2, AttackTimeSeconds = 180, DeploymentTimeSeconds = 30, DistanceFromAsteroidToDeploymentCircle = 1, WaypointRadius = 5, MaxPowerBoostPercentage = 50, TargetActiveTimeSeconds = 5, FailedCommandRenewTimeSeconds = 1 },
                PlanetConstant = new PlanetConstant { AsteroidRingRadius = 10 },
                BoostConstant = new BoostConstant { TroopBoostConstant = new TroopBoostConstant(), DefenceBoostConstant = new DefenceBoostConstant() },
                BoonSystemConstant = new BoonSystemConstant(),
                CombatModifierConstants = new Common.Constants.CombatModifiers.CombatModifierConstant[0],
                NetworkConstant = new NetworkConstant(),
                Buildings = new[]
                {
                    new BuildingConstant { Type = BuildingType.CommandCenter1, MaxHealth = new[] { 400, 400 }, SizeX = 2, SizeY = 2, InnerSizeX = 2, InnerSizeY = 2 },
                    new BuildingConstant { Type = BuildingType.Gun, MaxHealth = new[] { 600, 600 }, SizeX = 1, SizeY = 1, InnerSizeX = 1, InnerSizeY = 1, Damage = new[] { 30, 30 }, FireRate = new[] { 0.5f, 0.5f }, Range = new[] { 6f, 6f }, MinRange = new[] { 0f, 0f }, DamageRange = new[] { 0f, 0f }, HitChancePercentage = 70, ProjectileVelocity = 8 },
                },
                Units = new[]
                {
                    new UnitConstant { Type = UnitType.BasicSoldierBot, Health = new[] { 60, 60 }, Damage = new[] { 9, 9 }, HitChancePercentage = new[] { 80, 80 }, FireRate = 1, Range = new[] { 3f, 3f }, Speed = 2, ProjectileVelocity = 10, TargetAreaRadius = 1 },
                },
            });
        }

        [Fact]
        public void ARecordedBattleReplaysFromItsVcrRecordToTheSameEnd()
        {
            SetConfiguration();
            var playerId = Guid.NewGuid();
            // The defender's base is a command center plus a gun at (3, 0). The attacker has eight
            // soldiers, each with a fresh id.
            var start = new PlayerAttackStartCommon
            {
                AttackId = Guid.NewGuid(),
                PlanetLevel = 1,
                BuildingCommons = new[]
                {
                    new BuildingCommon { Id = Guid.NewGuid(), PlayerId = playerId, Type = (byte) BuildingType.CommandCenter1, Level = 1 },
                    new BuildingCommon { Id = Guid.NewGuid(), PlayerId = playerId, Type = (byte) BuildingType.Gun, Level = 1, PositionX = 3, PositionY = 0 },
                },
                Units = new int[8].Select(_ => new UnitCommon { Id = Guid.NewGuid(), Type = (byte) UnitType.BasicSoldierBot, Level = 1, DropshipId = Dropship }).ToArray(),
            };

            var live = new Attack(GameMode.NormalAttack, start);
            live.Initialize(DispatchProxyFor(new ScriptedListener()));
            var recorded = live.Run();

            // The replay gets no start object, only its serialized bytes and the live run's
            // inputs.
            var replay = new Attack(GameMode.Replay, null, SerializationMethods.Serialize(start), live.Inputs);
            // No listener here, so the replay has no scripted player.
            replay.Initialize(DispatchProxyFor(null));
            var replayed = replay.Run();

            // The live run must end in a win by destroying the main building; otherwise the
            // equality check below proves little.
            Assert.Equal((true, AttackResultCause.MainDestroyed), (recorded.won, recorded.cause));
            // The whole tuple must match: result, cause, frame count and dead units.
            Assert.Equal(recorded, replayed);
        }

        static IAttackComponentInitializer DispatchProxyFor(IActionListener listener)
        {
            // The proxy instance derives from Initializer, so a cast through object reaches its
            // Listener field.
            var initializer = DispatchProxy.Create<IAttackComponentInitializer, Initializer>();
            ((Initializer) (object) initializer).Listener = listener;
            return initializer;
        }
    }
}
