// Part of the game-server stand-in's player state: an attack on the player's station with its recorded
// battle, played by the project's own battle code (Combat) as a server plays it, with views that show
// nothing: the attacker's squad is chosen, lands on the deployment ring and later retreats. The VCR's
// record of the attacker's inputs is kept with the attack's start for its replay.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Combat;
using Common;
using Common.Constants;
using Common.MathUtils.FixedPointMath;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace GameServer
{
    public static partial class PlayerStateBuilder
    {
        // The seconds after which the recorded attacker retreats.
        const int RetreatAfterSeconds = 8;

        // The shipped configuration, where the state is written with none loaded.
        static Configuration LoadConfiguration()
        {
            if (!Conf.IsConfigLoaded)
            {
                using (var file = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Config", "Configuration.xml")))
                {
                    Conf.SetConfiguration((Configuration)new XmlSerializer(typeof(Configuration)).Deserialize(file));
                }
            }
            return Conf.Instance;
        }

        // The attack's battle against the station the state holds, recorded: its start, the inputs and
        // who won (the attack's result and the replay version are set from it).
        public static ReplayCommon RecordAttack(InitialDataCommon state, AttackCommon attack)
        {
            LoadConfiguration();
            // The attacker's squad: three of each of two unit types in his portal.
            var portalId = new Guid(attack.AttackerId.ToByteArray().Take(8).Concat(attack.BattleId.ToByteArray().Take(8)).ToArray());
            var units = Enumerable.Range(0, 6).Select(i => new UnitCommon
            {
                Id = new Guid(BitConverter.GetBytes(i).Concat(portalId.ToByteArray().Skip(4)).ToArray()),
                PlayerId = attack.AttackerId,
                DropshipId = portalId,
                Type = (byte)(i < 3 ? UnitType.Fighter : UnitType.Tank),
                Level = 1,
            }).ToArray();
            var planet = state.Buildings.FirstOrDefault(b => b.Type == (byte)BuildingType.Planet);
            var start = new PlayerAttackStartCommon
            {
                AttackId = attack.BattleId, Units = units, PlanetLevel = planet == null ? 1 : planet.Level, BuildingCommons = state.Buildings.ToArray(),
                TroopHealthBoostLevels = new int[0], DefenceBoostLevels = new int[0],
            };
            var battle = new RecordedAttack(start, portalId);
            battle.Initialize(InertView.Of<IAttackComponentInitializer>(battle));
            var won = battle.Run();
            attack.AttackerWon = won;
            attack.ReplayVersion = ClientVersion.REPLAY_VERSION;
            return new ReplayCommon
            {
                BattleId = attack.BattleId, AttackType = (int)AttackType.Player, InitialState = SerializationMethods.Serialize(start),
                Inputs = battle.Inputs, ReplayVersion = ClientVersion.REPLAY_VERSION,
            };
        }

        // A live attack on a player's station as the client's NormalAttack plays it, its attacker's
        // actions from a script, recorded through the VCR as the client's action listener records them.
        class RecordedAttack : AttackBase, IActionListener
        {
            readonly PlayerAttackStartCommon _start;
            readonly Guid _portalId;
            VCR _vcr;
            int _frame;
            bool? _won;

            public RecordedAttack(PlayerAttackStartCommon start, Guid portalId)
            {
                _start = start;
                _portalId = portalId;
            }

            public byte[] Inputs { get; private set; }

            public override GameMode GameMode
            {
                get { return GameMode.NormalAttack; }
            }

            protected override void InitializeInternal()
            {
            }

            public override void DisplayUi()
            {
            }

            public override void StartGame()
            {
                Vcr.StartRecording();
                HandlePlayerAttackStartLoaded(_start);
            }

            public override void DoEndInternal(bool won, AttackResultCause attackResultCause)
            {
                _won = won;
            }

            protected override void SendEndAttackRequest(bool won, Action action)
            {
                Inputs = Vcr.StopRecording();
                action();
            }

            // Steps the simulation as the client's update pump does until the battle ends.
            public bool Run()
            {
                StartGame();
                var step = new FInt(0.02f);
                while (_won == null)
                {
                    CompositionRoot.Simulator.OnUpdate(step);
                }
                return _won.Value;
            }

            public void Initialize(VCR vcr, SocialAttackManager socialAttackManager)
            {
                _vcr = vcr;
            }

            public void OnRetreat()
            {
            }

            // The squad chosen, then a tap on the deployment ring, later retreat pressed and confirmed.
            public CombatAction PopAction()
            {
                var action = new CombatAction();
                var retreatFrame = RetreatAfterSeconds * 50;
                _frame++;
                if (_frame == 1)
                {
                    action.HasAction = true;
                    action.PressedSquadButtons = new Dictionary<Guid, bool> { { _portalId, true } };
                }
                else if (_frame == 2)
                {
                    action.HasAction = true;
                    var ring = Conf.Instance.PlanetConstant.AsteroidRingRadius + Conf.Instance.CombatConstant.DistanceFromAsteroidToDeploymentCircle;
                    action.TapLocation = new FVector(FInt.Create(ring + 1f), FInt.Create(0f));
                }
                else if (_frame == retreatFrame || _frame == retreatFrame + 1)
                {
                    action.HasAction = true;
                    action.IsRetreatPressed = true;
                }
                return _vcr.RecordAction(action);
            }
        }

        // The battle's views, which show nothing: the initializer hands out the attack as its action
        // listener and a social attack manager that sends nothing; the deployment ring is as wide as
        // the client's (a tenth of its inner radius), a stopped simulation reports so at once, a
        // property keeps what is set, and a view asked for hands out another.
        public class InertView : DispatchProxy
        {
            readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
            IActionListener _listener;
            double _ringDistance;

            public static T Of<T>(IActionListener listener)
            {
                var view = DispatchProxy.Create<T, InertView>();
                ((InertView)(object)view)._listener = listener;
                return view;
            }

            protected override object Invoke(MethodInfo method, object[] args)
            {
                switch (method.Name)
                {
                    case "GetActionListener": return _listener;
                    case "GetSocialAttackManager": return new MockSocialAttackManager();
                    case "SetDistances": _ringDistance = (double)args[0]; return null;
                    case "GetDeploymentZoneWidth": return _ringDistance / 10;
                    case "StopSimulation": ((Action)args[0])(); return null;
                }
                if (method.Name.StartsWith("set_"))
                {
                    _properties[method.Name.Substring(4)] = args[0];
                    return null;
                }
                object value;
                if (method.Name.StartsWith("get_") && _properties.TryGetValue(method.Name.Substring(4), out value))
                {
                    return value;
                }
                var type = method.ReturnType;
                if (type == typeof(void))
                {
                    return null;
                }
                if (type.IsInterface)
                {
                    var view = (InertView)DispatchProxy.Create(type, typeof(InertView));
                    view._listener = _listener;
                    return view;
                }
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
        }
    }
}
